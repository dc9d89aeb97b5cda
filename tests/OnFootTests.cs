/*
 * Checks the on-foot player: the touch and mouse joysticks, weapon switching, scope and crosshair,
 * shots at tagged targets, and reloading. Knob builds a camera with SmoothFollowOld at yaw 90, a
 * player, and a knob at O with a 100-pixel GUITexture square. It wires the chosen joystick type
 * through dynamic, since both types take player and MainCamera. Rig builds a separate camera and a
 * player with camera, inventory and weapon controller, steps once and picks up the first config
 * passed. Targets are tagged boxes on the z axis.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class OnFootTests : HostTest
{
	/// <summary>
	/// The knob's rest position; tests compare against it to tell whether the knob was grabbed or
	/// has returned.
	/// </summary>
	static readonly Vector3 O = new Vector3(.1f, .1f, 0);
	TPSA_PlayerController P; TPSA_WeaponController W; Camera C; SmoothFollowOld F; Transform Cam;

	GameObject Knob(System.Type t)
	{
		Cam = Make("Cam", "MainCamera").transform; F = Cam.gameObject.AddComponent<SmoothFollowOld>();
		F.angle_offsetX = 45; Cam.eulerAngles = new Vector3(0, 90, 0);
		P = Make("Player", "Player").AddComponent<TPSA_PlayerController>();
		var k = Make("Knob"); k.transform.position = O;
		// The square is centred on the knob, and touches outside it, such as (400, 300), are
		// expected to be ignored.
		k.AddComponent<GUITexture>().pixelInset = new Rect(-50, -50, 100, 100);
		dynamic s = k.AddComponent(t); s.player = P.transform; s.MainCamera = Cam;
		return k;
	}

	/// <summary>
	/// Defaults to finger 0 in the Moved phase, so a touch counts as an ongoing drag unless another
	/// phase is given.
	/// </summary>
	static Touch T(float x, float y, int id = 0, TouchPhase ph = TouchPhase.Moved) =>
		new Touch { position = new Vector2(x, y), fingerId = id, phase = ph };

	/// <summary>
	/// Model, weapon and muzzle position are all this one object, so the muzzle's AudioSource is
	/// found on it; each gun starts with 10 of 10 bullets.
	/// </summary>
	static TPSA_WeaponConfig Gun(int id, GameObject root = null, bool has = true)
	{
		var g = Make("Gun" + id, "Untagged", root);
		return new TPSA_WeaponConfig { WeaponId = id, HasWeapon = has, WeaponGM = g, Weapon = g.transform, MuzzleFlashPosition = g.transform, BulletsLeft = 10, MaxBullets = 10 };
	}

	void Rig(params TPSA_WeaponConfig[] ws)
	{
		var cam = Make("MCam", "MainCamera"); C = cam.AddComponent<Camera>();
		var pl = Make("Player", "Player"); P = pl.AddComponent<TPSA_PlayerController>();
		P.PCamera = pl.AddComponent<TPSA_PlayerCamera>(); P.PCamera.MCamera = cam; P.PCamera.CameraObject = C;
		P.PInventory = pl.AddComponent<TPSA_Inventory>();
		W = pl.AddComponent<TPSA_WeaponController>();
		W.PController = P; W.Weapons = ws; W.ZoomView = Make("ZoomView"); W.BloodParticals = Make("Blood"); W.RedImage = Make("Red");
		EngineHost.Step();
		// The first config becomes the held weapon before any test frame runs.
		W.PickUpWeapon(ws[0].WeaponId);
	}

	static GameObject Target(string tag, float z = 10, GameObject parent = null)
	{
		var t = Make(tag, tag, parent); t.transform.position = new Vector3(0, 0, z); t.AddComponent<BoxCollider>(); return t;
	}

	[Fact]
	public void TouchJoystickAlignsTurnsAndMovesThePlayerThenReturnsTheKnob()
	{
		var k = Knob(typeof(PlayerJoyStick));
		EngineHost.SetTouches(T(140, 104));
		EngineHost.Frames(10);
		// Ten frames let the turn and move build up; lifting every touch afterwards should snap
		// the knob back to O.
		Assert.Equal(0.05f, Vector3.Distance(k.transform.position, O), 4);
		Assert.Equal(1.5f, P.CurrentSpeed);
		Assert.Equal(0, F.angle_offsetX);
		Assert.InRange(P.transform.eulerAngles.y, 92f, 93f);
		Assert.InRange(P.transform.position.x, 0.2f, 0.3f);
		EngineHost.SetTouches(); EngineHost.Step();
		Assert.Equal(O, k.transform.position);
	}

	/// <summary>
	/// A touch below the knob backs up at -1.5. The same x above it while paused gives no speed,
	/// and the knob only moves once the game resumes. A touch at (400, 300) misses the knob.
	/// </summary>
	[Theory]
	[InlineData(96f, 24f, false, -1.5f)]
	[InlineData(96f, 104f, true, 0f)]
	[InlineData(400f, 300f, false, 0f)]
	public void TouchJoystickBacksBelowTheLineAndIgnoresPauseAndMisses(float x, float y, bool pause, float speed)
	{
		var k = Knob(typeof(PlayerJoyStick));
		var m = Pause(); EngineHost.Step();
		if (pause) m.PausePressed();
		EngineHost.SetTouches(T(x, y)); EngineHost.Frames(2);
		Assert.Equal(speed, P.CurrentSpeed);
		Assert.Equal(speed != 0, k.transform.position != O);
		m.ResumePressed(); EngineHost.Step();
		Assert.Equal(speed != 0 || pause, k.transform.position != O);
	}

	[Fact]
	public void TouchJoystickKeepsItsFingerWhenAnEarlierOneLifts()
	{
		var k = Knob(typeof(PlayerJoyStick));
		// Finger 1 misses and finger 2 grabs. After finger 1 lifts, finger 2 sits at index 0 with
		// a new finger 3 at a backing-up point, yet the knob is expected to keep following finger
		// 2.
		EngineHost.SetTouches(T(700, 300, 1), T(140, 104, 2)); EngineHost.Step();
		var held = k.transform.position;
		EngineHost.SetTouches(T(140, 104, 2), T(96, 24, 3)); EngineHost.Step();
		Assert.Equal(held, k.transform.position);
		Assert.Equal(1.5f, P.CurrentSpeed);
	}

	[Fact]
	public void TouchJoystickAlignsOncePerDrag()
	{
		Knob(typeof(PlayerJoyStick));
		// The first drag aligns the player to the camera's yaw of 90. Turning the camera mid-drag
		// must not realign it, but a fresh drag after release aligns it to 0.
		EngineHost.SetTouches(T(96, 104)); EngineHost.Frames(2);
		Cam.eulerAngles = Vector3.zero; EngineHost.Step();
		Assert.Equal(90, P.transform.eulerAngles.y, 2);
		EngineHost.SetTouches(); EngineHost.Step();
		EngineHost.SetTouches(T(96, 104)); EngineHost.Frames(2);
		Assert.Equal(0, P.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void MouseJoystickAlignsTurnsAndSetsSpeedThenReleasesOnMouseUp()
	{
		var k = Knob(typeof(PlayerJoyStickMouse));
		// The same grab as on the touch joystick, but the mouse variant is expected to give speed
		// 2 and a turn of 94 to 95 degrees.
		EngineHost.SetMouse(new Vector3(140, 104), true, false);
		EngineHost.Frames(10);
		Assert.Equal(0.05f, Vector3.Distance(k.transform.position, O), 4);
		Assert.Equal(2f, P.CurrentSpeed);
		Assert.Equal(0, F.angle_offsetX);
		Assert.InRange(P.transform.eulerAngles.y, 94f, 95f);
		EngineHost.SetMouse(new Vector3(140, 104), false, true); EngineHost.Step();
		Assert.Equal(O, k.transform.position);
	}

	/// <summary>
	/// (96, 83) grabs the knob but is too close to move the player, (96, 32) is below the line and
	/// backs up at -1, and (400, 300) misses.
	/// </summary>
	[Theory]
	[InlineData(96f, 83f, 0f, true)]
	[InlineData(96f, 32f, -1f, true)]
	[InlineData(400f, 300f, 0f, false)]
	public void MouseJoystickStopsForSmallOffsetsAndBacksBelowTheLine(float x, float y, float speed, bool moved)
	{
		var k = Knob(typeof(PlayerJoyStickMouse));
		EngineHost.SetMouse(new Vector3(x, y), true, false); EngineHost.Frames(2);
		Assert.Equal(speed, P.CurrentSpeed);
		Assert.Equal(moved, k.transform.position != O);
	}

	[Fact]
	public void PhoneJoystickReleasesOnlyOnItsOwnFingerEnding()
	{
		// On Android the mouse variant reads touches and is expected to release only when finger
		// 3, the one holding it, ends.
		Application.platform = RuntimePlatform.Android;
		var k = Knob(typeof(PlayerJoyStickMouse));
		EngineHost.SetTouches(T(140, 104, 3)); EngineHost.Step();
		var held = k.transform.position;
		Assert.NotEqual(O, held); Assert.Equal(2f, P.CurrentSpeed);
		EngineHost.SetTouches(T(140, 104, 3), T(700, 300, 5, TouchPhase.Ended)); EngineHost.Step();
		Assert.Equal(held, k.transform.position);
		EngineHost.SetTouches(T(140, 104, 3, TouchPhase.Ended)); EngineHost.Step();
		Assert.Equal(O, k.transform.position);
		Assert.False(StaticVariables.isPlayerMoving);
	}

	[Fact]
	public void WeaponButtonsCycleZoomAndScopeTheSniper()
	{
		var root = Make("Weapons", "Weapon");
		var gs = new TPSA_WeaponConfig[5];
		for (int i = 0; i < 5; i++) gs[i] = Gun(i + 1, root);
		// The root tagged Weapon holds all five guns, and only the fifth is scoped.
		gs[4].UseScope = true; gs[4].Scope = new Texture();
		Rig(gs);
		var ws = Make("Script").AddComponent<WeaponScript>();
		ws.ZoomButton = Make("Zoom"); ws.FireButton = Make("FireB"); ws.SniperButton = Make("Sniper");
		ws.ZoomButton.SetActive(false); ws.TestWeaponID = 5;
		ws.HoldWeapon = new GameObject[5];
		for (int i = 0; i < 5; i++) (ws.HoldWeapon[i] = Make("Pick")).AddComponent<TPSA_PickObject>().WeaponId = i + 1;
		EngineHost.Step();
		var ids = new List<int>();
		// Four presses give 1, 2, 3, 1, so the button cycles through the first three weapons only.
		for (int i = 0; i < 4; i++) { ws.WeaponButton(); ids.Add(P.WeaponId); }
		Assert.Equal(new[] { 1, 2, 3, 1 }, ids);
		Assert.True(ws.ZoomButton.activeSelf && gs[0].WeaponGM.activeSelf && !gs[2].WeaponGM.activeSelf);
		// The sniper button alone leaves the scope off. Zoom after it holds weapon 5, aims, shows
		// fire and zoom view, and narrows the view to 8; zooming again restores 60.
		ws.SniperButtonFunc(); EngineHost.Step();
		Assert.False(W.ActivateScope);
		ws.ZoomButtonFunc(); EngineHost.Frames(2);
		Assert.True(P.IsAimed && ws.FireButton.activeSelf && W.ActivateScope && W.ZoomView.activeSelf);
		Assert.Equal(5, P.WeaponId); Assert.Equal(8, C.fieldOfView);
		ws.ZoomButtonFunc(); EngineHost.Frames(2);
		Assert.False(P.IsAimed || ws.FireButton.activeSelf || W.ZoomView.activeSelf);
		Assert.Equal(60, C.fieldOfView);
	}

	[Fact]
	public void NextPreviousByIdAndPickUpFollowOwnedWeapons()
	{
		// Weapon 2 is not owned, so next from none gives 1, 3, then 0 past the end, and previous
		// gives 3, 1, 0.
		Rig(Gun(1), Gun(2, null, false), Gun(3));
		W.DeactivateAllWeapons();
		var seq = new List<int>();
		for (int i = 0; i < 3; i++) { W.SelectNextWeapon(); seq.Add(P.WeaponId); }
		for (int i = 0; i < 3; i++) { W.SelectPrevWeapon(); seq.Add(P.WeaponId); }
		Assert.Equal(new[] { 1, 3, 0, 3, 1, 0 }, seq);
		// Index 1 is the unowned slot, and weapon 3 is expected to stay held.
		W.SelectWeapon(3); W.SelectWeaponByIndex(1);
		Assert.Equal(3, P.WeaponId);
		// An unknown id returns null; picking up 2 makes it held and shows only its model.
		Assert.Null(W.PickUpWeapon(9));
		W.PickUpWeapon(2);
		Assert.True(P.WeaponId == 2 && W.Weapons[1].WeaponGM.activeSelf && !W.Weapons[2].WeaponGM.activeSelf);
		// With only weapon 2 owned, next and previous from none both land on it.
		W.Weapons[0].HasWeapon = W.Weapons[2].HasWeapon = false;
		W.DeactivateAllWeapons(); W.SelectNextWeapon(); Assert.Equal(2, P.WeaponId);
		W.DeactivateAllWeapons(); W.SelectPrevWeapon(); Assert.Equal(2, P.WeaponId);
	}

	/// <summary>
	/// Each row lacks scope use, a scope texture or aim, so the zoom view stays hidden; aiming
	/// alone still narrows the view to 8.
	/// </summary>
	[Theory]
	[InlineData(false, true, true)]
	[InlineData(true, false, true)]
	[InlineData(true, true, false)]
	public void ZoomViewNeedsAScopedWeaponAndAim(bool useScope, bool scope, bool aimed)
	{
		var g = Gun(5); g.UseScope = useScope; if (scope) g.Scope = new Texture();
		Rig(g); W.ActivateScope = true; P.IsAimed = aimed;
		EngineHost.Frames(2);
		Assert.False(W.ZoomView.activeSelf);
		Assert.Equal(aimed ? 8 : 60, C.fieldOfView);
	}

	[Fact]
	public void CrosshairIsDrawnOnlyWhileAimingUnscopedAndRunning()
	{
		// GUI.drawn holds each frame's draws. The weapon's own crosshair is expected only while
		// aimed with time running and the scope off, never the controller's texture.
		var g = Gun(1); g.Crosshair = new Texture();
		Rig(g); W.Crosshair = new Texture();
		EngineHost.Step(); Assert.Empty(GUI.drawn);
		P.IsAimed = true; EngineHost.Step();
		Assert.Same(g.Crosshair, Assert.Single(GUI.drawn).Value);
		Time.timeScale = 0; EngineHost.Step(); Assert.Empty(GUI.drawn);
		Time.timeScale = 1; W.ActivateScope = true; EngineHost.Step(); Assert.Empty(GUI.drawn);
	}

	[Fact]
	public void FireButtonShootsTheRobberInTheAim()
	{
		// Mask 1 admits layer 0, where new objects sit. The enemy is disabled so that only the
		// shot changes its health, from which one hit is expected to take 10.
		Rig(Gun(1)); P.IsAimed = true; W.ValidLayers = 1;
		var e = Make("Enemy").AddComponent<EnemyScript>(); e.enabled = false;
		Target("Robber", 10, e.gameObject);
		var f = Make("Fire", "Fire").AddComponent<FireButtonHandle>();
		f.OnPointerDown(null); EngineHost.Step();
		f.OnPointerUp(null); EngineHost.Step();
		Assert.Equal(9, W.Weapons[0].BulletsLeft);
		Assert.Equal(90, e.EnemyHealth);
		Assert.Same(P.gameObject, GameObject.FindWithTag("Player"));
		// The box at z 10 has unit size, so its near face is 9.5 from the camera at the origin.
		Assert.Equal(9.5f, W.DistanceToTarget, 3);
	}

	[Theory]
	[InlineData(5, "ObjectiveFail")]
	[InlineData(3, "")]
	public void HeadShotHidesTheHostageAndFailsLevelFive(int level, string load)
	{
		StaticVariables.LevelCount = level;
		Rig(Gun(1));
		var h = Target("Head"); h.AddComponent<NavMeshAgent>(); h.AddComponent<Animation>();
		W.WhileShooting(); EngineHost.Step();
		Assert.False(h.activeSelf);
		Assert.Equal(load, string.Join(",", EngineHost.loads));
	}

	[Fact]
	public void SecondHitOnTheBossSwapsInTheRagdollInSlowMotion()
	{
		var bar = Make("Bar"); Make("Main").AddComponent<Main>().Health = bar;
		Rig(Gun(1)); P.IsAimed = true; W.JapanesRagdoll = Make("Rag");
		var j = Target("JapanesGuy"); j.AddComponent<Animation>();
		// The first hit scales the health bar to 0.1 and starts Run. The second hides the boss,
		// drops aim, slows time to 0.1 and spawns the ragdoll clone.
		W.WhileShooting();
		Assert.Equal(0.1f, bar.transform.localScale.x, 4);
		Assert.True(j.activeSelf && j.GetComponent<Animation>().IsPlaying("Run"));
		W.WhileShooting();
		Assert.False(j.activeSelf || P.IsAimed);
		Assert.Equal(0.1f, Time.timeScale);
		Assert.NotNull(GameObject.Find("Rag(Clone)"));
		// Completion is counted between 1.9 s and 2.1 s, and time returns to 1.
		EngineHost.Run(1.9f); Assert.Equal(0, StaticVariables.LevelCompCount);
		EngineHost.Run(0.2f); Assert.Equal(1, StaticVariables.LevelCompCount);
		Assert.Equal(1, Time.timeScale);
	}

	[Theory]
	[InlineData(4, 2)]
	[InlineData(2, 0)]
	public void SoldiersFallOnTheThirdHitThenEverySecond(int level, int counted)
	{
		StaticVariables.LevelCount = level;
		// Soldier a gets two children with an animated second one; b, 10 units further back, has
		// none.
		var a = Target("Solider"); Make("0", "Untagged", a); Make("1", "Untagged", a).AddComponent<Animation>();
		var b = Target("Solider", 20);
		Rig(Gun(1));
		// Three hits fell the first soldier and untag it, so later shots pass to b, which falls on
		// its second hit.
		W.WhileShooting(); W.WhileShooting(); Assert.True(a.activeSelf);
		W.WhileShooting(); Assert.False(a.activeSelf); Assert.Equal("Untagged", a.tag);
		W.WhileShooting(); Assert.True(b.activeSelf);
		W.WhileShooting(); Assert.False(b.activeSelf);
		Assert.Equal(counted, StaticVariables.LevelCompCount);
		Assert.False(W.RedImage.activeSelf);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void ShotBikeIsWreckedAndCounted(int n)
	{
		var ws = Make("Script").AddComponent<WeaponScript>(); ws.enabled = false; ws.check = true;
		Rig(Gun(1)); W.BikerRagDoll = Make("BR");
		var fire = new[] { W.FirePartical1 = Make("F"), W.FirePartical2 = Make("F"), W.FirePartical3 = Make("F") };
		foreach (var f in fire) f.SetActive(false);
		var bike = Target("Bike" + n); bike.AddComponent<NavMeshAgent>();
		var c = new GameObject[3];
		// The middle child carries the kinematic body and the rider, and the outer two are
		// expected hidden once hit.
		for (int i = 0; i < 3; i++) c[i] = Make("c", "Untagged", bike);
		c[1].AddComponent<Rigidbody>().isKinematic = true;
		var rider = Make("Rider", "Untagged", c[1]);
		W.WhileShooting();
		Assert.True(fire[n - 1].activeSelf && !c[0].activeSelf && !c[2].activeSelf && !ws.check);
		Assert.False(bike.GetComponent<NavMeshAgent>().enabled || c[1].GetComponent<Rigidbody>().isKinematic);
		Assert.Null(rider.transform.parent);
		// The wrecked bike is expected tipped to 280 degrees on z and untagged.
		Assert.Equal(280, bike.transform.eulerAngles.z, 1);
		Assert.Equal("Untagged", bike.tag);
		Assert.Equal(1, StaticVariables.LevelCompCount);
	}

	[Fact]
	public void EmptyGunClicksAtMostOncePerSecond()
	{
		var g = Gun(1); g.BulletsLeft = 0; g.NoBulletsSound = new AudioClip();
		// FireCheck holds fire with an empty gun; 1.5 s is expected to give exactly two clicks.
		Rig(g); P.IsAimed = true; StaticVariables.FireCheck = true;
		EngineHost.Run(1.5f);
		Assert.Equal(2, g.MuzzleFlashPosition.GetComponent<AudioSource>().oneShots.Count);
	}

	[Fact]
	public void ReleasedFireButtonReloadsAnEmptyMagazineWhileBoxesLast()
	{
		var g = Gun(1); g.BulletsLeft = 3;
		Rig(g); P.IsAimed = true;
		P.PInventory.Items.Add(new TPSA_InventoryItem { Name = "Box", Id = 1, Type = TPSA_Object.Type.BulletBox, Qtd = 1 });
		var f = Make("Fire", "Fire").AddComponent<FireButtonHandle>();
		// Three frames spend the three rounds. Release then uses the one bullet box to refill to
		// 10, and the next empty magazine has no box left, so it stays at 0.
		f.OnPointerDown(null); EngineHost.Frames(3);
		Assert.Equal(0, g.BulletsLeft); Assert.Equal(1, g.BulletBoxCount);
		f.OnPointerUp(null); EngineHost.Step();
		Assert.Equal(10, g.BulletsLeft); Assert.Equal(0, g.BulletBoxCount);
		f.OnPointerDown(null); EngineHost.Frames(10);
		f.OnPointerUp(null); EngineHost.Step();
		Assert.Equal(0, g.BulletsLeft);
	}

	[Fact]
	public void TrajectoryWeaponLaunchesItsProjectileAtTheStartingVelocity()
	{
		var p = Make("Shell"); p.AddComponent<Rigidbody>().isKinematic = true; p.AddComponent<BoxCollider>(); p.AddComponent<TPSA_PhysicsFireObject>();
		var g = Gun(1); g.FireType = TPSA_FireType.Type.Trajectory; g.PhysicsFireObject = p; g.PhysicsFireObjectPosition = g.Weapon; g.Power = 20;
		// The launched clone is expected non-kinematic with velocity Power along the camera's
		// forward; at yaw 90 that is +x, so (20, 0, 0).
		Rig(g); C.transform.eulerAngles = new Vector3(0, 90, 0);
		W.WhileShooting();
		var shot = GameObject.Find("Shell(Clone)").GetComponent<Rigidbody>();
		Assert.False(shot.isKinematic);
		Assert.Equal(Vector3.right * 20, shot.velocity);
	}
}
