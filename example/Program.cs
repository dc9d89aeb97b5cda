// The start: does the engine's part for three scenes. It builds in code the objects each scene
// would hold, with the game's own scripts on them, runs the engine stand-in's frames and prints
// what the scripts did.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Only objects that something finds by tag need a tag other than Untagged, such as MainCamera
	/// for Camera.main.
	/// </summary>
	static GameObject Make(string name, string tag = "Untagged")
	{
		return new GameObject(name) { tag = tag };
	}

	static void Main()
	{
		// Starts with no objects, preferences or recorded loads, so loads[0] below is the splash
		// scene's own request.
		EngineHost.Reset();

		// Splash scene.
		Make("Splash").AddComponent<SplashScript>();
		while (EngineHost.loads.Count == 0) EngineHost.Step();
		// The loop above has no frame limit; it ends once a script calls Application.LoadLevel,
		// and that Step also unloads every object, so the menu is built into an empty scene.
		Console.WriteLine("Splash: \"" + EngineHost.loads[0] + "\" requested after " + Time.time.ToString("0.00") + " s");

		// Level selection, with level 2 saved as unlocked.
		PlayerPrefs.SetInt(StaticVariables.LevelString, 2);
		GameObject camera = Make("Main Camera");
		// AudioScript plays through its own object's audio source.
		camera.AddComponent<AudioSource>();
		AudioScript audio = camera.AddComponent<AudioScript>();
		audio.MenuMusic = new AudioClip { name = "menu music" };
		audio.ButtonClick = new AudioClip { name = "click" };
		LevelSelectionold menu = Make("LevelSelection").AddComponent<LevelSelectionold>();
		menu.Levels = new Sprite[10];
		for (int i = 0; i < menu.Levels.Length; i++) menu.Levels[i] = new Sprite { name = "level " + (i + 1) + " picture" };
		menu.sp = Make("Picture").AddComponent<Image>();
		menu.LevelNo = Make("LevelNo").AddComponent<Text>();
		menu.farBtn = Make("Forward");
		menu.BackBtn = Make("Back");
		menu.LockBtn = Make("Lock");
		menu.SelectBtn = Make("Select");
		menu.LoadingScreen = Make("Loading");
		menu.LoadingScreen.SetActive(false);
		Action show = () => Console.WriteLine("Level selection: \"" + menu.LevelNo.text + "\", " + menu.sp.overrideSprite.name
			+ ", Select " + (menu.SelectBtn.activeSelf ? "shown" : "hidden") + ", Lock " + (menu.LockBtn.activeSelf ? "shown" : "hidden"));
		// The first Step runs every Start before any Update, so the music and the first page exist
		// only after it.
		EngineHost.Step();
		Console.WriteLine("Level selection: music \"" + camera.audio.clip.name + "\" playing: " + camera.audio.isPlaying);
		show();
		menu.FarwardPressed();
		EngineHost.Step();
		show();
		menu.BackwardPressed();
		EngineHost.Step();
		show();
		menu.Play();
		// Printed before any Step, so it shows only what the Play call did.
		Console.WriteLine("Level selection: Play, loading screen on: " + menu.LoadingScreen.activeSelf + ", clicks played: " + camera.audio.oneShots.Count);
		// LoadLevel only records the name; this Step ends with the load, appending it as loads[1]
		// and clearing the menu scene.
		EngineHost.Step();
		Console.WriteLine("Level selection: \"" + EngineHost.loads[1] + "\" requested");

		// Gameplay: a player with a weapon and the fire button, and one robber who shoots back.
		PlayerPrefs.SetInt(Constants.GAME_SOUNDS, 1);
		// Statics survive a level load, which clears only scene objects.
		StaticVariables.LevelDistance = 50;
		StaticVariables.TotalEnemies = 1;
		// Tagged MainCamera so Camera.main finds it. At height 1.5 with no rotation set, its
		// viewport-centre ray runs along +z to the robber 10 units ahead at the same height.
		GameObject view = Make("Main Camera", "MainCamera");
		view.transform.position = new Vector3(0, 1.5f, 0);
		TPSA_PlayerCamera playerCamera = view.AddComponent<TPSA_PlayerCamera>();
		playerCamera.MCamera = view;
		playerCamera.CameraObject = view.AddComponent<Camera>();
		GameObject player = Make("Player", "Player");
		TPSA_PlayerController controller = player.AddComponent<TPSA_PlayerController>();
		controller.PCamera = playerCamera;
		controller.PInventory = player.AddComponent<TPSA_Inventory>();
		// TPSA_PlayerController.Update finds the weapon controller with GetComponent on its own
		// object, so both sit on the player.
		TPSA_WeaponController weapons = player.AddComponent<TPSA_WeaponController>();
		weapons.PController = controller;
		weapons.ZoomView = Make("ZoomView");
		weapons.BloodParticals = Make("Blood");
		GameObject gun = Make("Pistol");
		// WeaponId 1 matches the pick-up and TestWeaponID below.
		weapons.Weapons = new[] { new TPSA_WeaponConfig { WeaponId = 1, Weapon = gun.transform, WeaponGM = gun, MuzzleFlashPosition = gun.transform, BulletsLeft = 30, MaxBullets = 30, ShootRange = 100 } };
		GameObject pickUp = Make("PistolPickUp");
		pickUp.AddComponent<TPSA_PickObject>().WeaponId = 1;
		GameObject holder = Make("Weapons", "Weapon");
		for (int i = 0; i < 3; i++) Make("Slot").transform.SetParent(holder.transform);
		WeaponScript weaponScript = Make("Script").AddComponent<WeaponScript>();
		weaponScript.TestWeaponID = 1;
		weaponScript.HoldWeapon = new[] { pickUp };
		weaponScript.ZoomButton = Make("Zoom");
		weaponScript.ZoomOutButton = Make("ZoomOut");
		weaponScript.FireButton = Make("FireButtonShown");
		weaponScript.SniperButton = Make("Sniper");
		FireButtonHandle fire = Make("FireButton", "Fire").AddComponent<FireButtonHandle>();

		GameObject bar = Make("HealthBar");
		Image healthBar = bar.AddComponent<Image>();
		// PlayerHealthHandle fills the Image on its own object; at 0.0625 a shot, sixteen hits
		// empty it.
		PlayerHealth health = bar.AddComponent<PlayerHealth>();
		GameObject sounds = Make("SoundManager");
		sounds.AddComponent<AudioSource>();
		sounds.AddComponent<SoundManagerScript>().SoldierGunSound = new AudioClip { name = "soldier gun" };
		GameObject timer = Make("Timer");
		timer.AddComponent<Timer>();
		GameObject robber = Make("Robber", "Robber");
		robber.transform.position = new Vector3(0, 1.5f, 10);
		robber.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		robber.AddComponent<Animation>();
		for (int i = 0; i < 5; i++) Make("Part").transform.SetParent(robber.transform);
		robber.transform.GetChild(4).gameObject.AddComponent<SpriteRenderer>();
		EnemyScript enemy = robber.AddComponent<EnemyScript>();
		enemy.insideBank = false;
		enemy.Player = player;
		enemy.prefab_timer = timer;
		enemy.PlayerHealthSript = health;
		enemy.SoundManager = sounds;
		enemy.MuzzleFlash = Make("MuzzleFlash");
		enemy.anim = new EnemyScript.Anim
		{
			FireAnimation = new AnimationClip { name = "fire" },
			DeathAnimation = new AnimationClip { name = "death" },
			IdleAnimation = new AnimationClip { name = "idle" },
			RunAnimation = new AnimationClip { name = "run" }
		};

		// At 0.02 s a frame this is about 125 frames.
		EngineHost.Run(2.5f);
		// From a full 1.0, three hits would leave the bar at 0.8125.
		Console.WriteLine("Gameplay: the robber fired " + sounds.audio.oneShots.Count + " shots, health bar at " + healthBar.fillAmount);
		weaponScript.ZoomButtonFunc();
		// Update fires only while IsAimed, a nonzero WeaponId and StaticVariables.FireCheck all
		// hold; this shows the first two.
		Console.WriteLine("Gameplay: zoom, aimed: " + controller.IsAimed + ", weapon " + controller.WeaponId + " in hand");
		// The loop after the press has no frame limit; it runs until the robber reports
		// isDestroyed.
		fire.OnPointerDown(new PointerEventData());
		while (!enemy.isDestroyed) EngineHost.Step();
		// No Step runs before the print, so BulletsLeft still shows what the shots left, before
		// any reload.
		fire.OnPointerUp(new PointerEventData());
		Console.WriteLine("Gameplay: robber down, bullets left " + weapons.CurrentSelectedWeapon.BulletsLeft + ", robber playing \"death\": " + robber.animation.IsPlaying("death"));
		EngineHost.Run(2.1f);
		Console.WriteLine("Gameplay: robbers killed " + StaticVariables.noOfEnemyKilled + ", level completed: " + StaticVariables.LevelCompleted);
	}
}
