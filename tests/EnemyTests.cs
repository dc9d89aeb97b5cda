/*
 * Exercises the enemy scripts against a player placed on the x axis at a chosen distance.
 * Assertions read the health bar's fillAmount, the AudioSource one-shots, animation clips,
 * StaticVariables flags and the scenes EngineHost records as loaded. Robber builds an EnemyScript
 * with its sound manager, timer prefab, muzzle flash and five children. Shooter adds one of the
 * other shooter types through dynamic, so the same fields can be set on each. The fields player,
 * bar, sound, muzzle, red and police are filled by these builders, so each test calls one of them
 * first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : HostTest
{
	/// <summary>
	/// One shared clip lets assertions compare the played one-shots against it.
	/// </summary>
	readonly AudioClip gun = new AudioClip();
	GameObject player, muzzle, red, enemy;
	TPSA_PlayerController pc;
	Image bar;
	AudioSource sound;
	Animation police;

	void MakePlayer(float d)
	{
		player = Make("Player", "Player");
		player.transform.position = new Vector3(d, 0, 0);
		pc = player.AddComponent<TPSA_PlayerController>();
		// The player starts aimed; several tests expect a kill to clear IsAimed.
		pc.IsAimed = true;
		bar = Make("Bar").AddComponent<Image>();
		enemy = Make("Enemy");
		enemy.AddComponent<Animation>();
		enemy.AddComponent<NavMeshAgent>();
	}

	EnemyScript Robber(float d, bool bank = false)
	{
		// LevelDistance 20 separates the in-range distance 10 used below from the out-of-range 30
		// and 100.
		StaticVariables.LevelDistance = 20;
		StaticVariables.LevelCount = 1;
		StaticVariables.TotalEnemies = 1;
		PlayerPrefs.SetInt(Constants.GAME_SOUNDS, 1);
		MakePlayer(d);
		var hp = bar.gameObject.AddComponent<PlayerHealth>();
		var s = Make("Sounds");
		sound = s.AddComponent<AudioSource>();
		s.AddComponent<SoundManagerScript>().SoldierGunSound = gun;
		var t = Make("TimerPrefab");
		t.AddComponent<Timer>();
		for (int i = 0; i < 5; i++) Make("c" + i, "Untagged", enemy);
		// Child 4 carries the sprite that a death hides, so five plain children come before the
		// muzzle flash.
		enemy.transform.GetChild(4).gameObject.AddComponent<SpriteRenderer>();
		muzzle = Make("Muzzle", "Untagged", enemy);
		muzzle.SetActive(false);
		var e = enemy.AddComponent<EnemyScript>();
		e.anim = new EnemyScript.Anim { FireAnimation = new AnimationClip { name = "Fire" }, DeathAnimation = new AnimationClip { name = "Death" }, IdleAnimation = new AnimationClip { name = "Idle" }, RunAnimation = new AnimationClip { name = "Run" } };
		e.prefab_timer = t; e.MuzzleFlash = muzzle; e.PlayerHealthSript = hp; e.Player = player; e.SoundManager = s; e.insideBank = bank;
		return e;
	}

	MonoBehaviour Shooter(Type t, float d)
	{
		MakePlayer(d);
		red = Make("Red");
		red.SetActive(false);
		var p = Make("Police");
		police = p.AddComponent<Animation>();
		var c = Make("Main Camera");
		sound = c.AddComponent<AudioSource>();
		c.AddComponent<FireSoundScript>().FireSound = gun;
		Make("c0", "Untagged", enemy);
		Make("c1", "Untagged", enemy).AddComponent<Animation>();
		dynamic s = enemy.AddComponent(t);
		s.PlayerHealth = bar.gameObject;
		s.RedImage = red;
		// EnemyAI is given no police field. The other types drive the police Animation, which the
		// clip assertions read.
		if (t != typeof(EnemyAI)) s.police = p;
		return s;
	}

	[Fact]
	public void RobberShootsThePlayerEachSecondAndDiesAfterElevenHits()
	{
		var e = Robber(10);
		// After 1.05 seconds one shot has landed: the bar drops by 1/16 to 0.9375 and the gun clip
		// plays once. The flash is on, Fire plays and the robber faces the player along +x; the
		// flash is off again by 1.25 seconds.
		EngineHost.Run(1.05f);
		Assert.Equal(0.9375f, bar.fillAmount);
		Assert.Equal(new[] { gun }, sound.oneShots);
		Assert.True(muzzle.activeSelf);
		Assert.True(e.animation.IsPlaying("Fire"));
		Assert.True(enemy.transform.forward.x > 0.99f);
		EngineHost.Run(0.2f);
		Assert.False(muzzle.activeSelf);
		// Ten hits leave the robber alive. The eleventh kills it, playing Death, counting one kill
		// and hiding child 4's sprite.
		for (int i = 0; i < 10; i++) e.EnemyDeath();
		Assert.False(e.isDestroyed);
		e.EnemyDeath();
		Assert.True(e.isDestroyed && e.animation.IsPlaying("Death"));
		Assert.Equal(1, StaticVariables.noOfEnemyKilled);
		Assert.False(enemy.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled);
		// With TotalEnemies 1, LevelCompleted turns on between 1.9 and 2.1 seconds after the
		// death. The robber stays active on level 1 and lands no more shots.
		EngineHost.Run(1.9f);
		Assert.False(StaticVariables.LevelCompleted);
		EngineHost.Run(0.2f);
		Assert.True(StaticVariables.LevelCompleted);
		Assert.Equal(0.9375f, bar.fillAmount);
		Assert.True(enemy.activeSelf);
	}

	[Fact]
	public void RobberEmptyingTheBarKillsThePlayerAndFailsTheObjective()
	{
		Robber(10);
		// With health at 0.0625, one shot of 1/16 takes the bar to 0, which sets GameOver, clears
		// IsAimed and loads ObjectiveFail.
		StaticVariables.PlayerHealth = 0.0625f;
		EngineHost.Run(1.05f);
		Assert.Equal(0f, bar.fillAmount);
		Assert.True(StaticVariables.GameOver);
		Assert.False(pc.IsAimed);
		Assert.Equal(new[] { "ObjectiveFail" }, EngineHost.loads);
	}

	[Fact]
	public void RobberAimsAtTheDrivenCarAndOnlyFlashes()
	{
		Robber(10);
		// When the player drives, the robber turns to the CarPlayer at z = -10 and flashes, but
		// the bar stays full and no sound plays.
		StaticVariables.PersonCarControls = true;
		Make("Car", "CarPlayer").transform.position = new Vector3(0, 0, -10);
		EngineHost.Run(1.05f);
		Assert.True(enemy.transform.forward.z < -0.99f);
		Assert.True(muzzle.activeSelf);
		Assert.Equal(1f, bar.fillAmount);
		Assert.Empty(sound.oneShots);
	}

	[Theory]
	[InlineData(false, "Idle")]
	[InlineData(true, "Run")]
	public void OutOfRangeRobberIdlesOrRunsOnCarLevels(bool car, string clip)
	{
		// At 30 the player is beyond LevelDistance 20. Off car levels the robber idles facing the
		// player with its agent off; on car levels, with Player cleared, it runs with its agent
		// on. Moving the player to 10 switches the agent off, plays Fire and lands a shot within
		// half a second.
		var e = Robber(30);
		StaticVariables.CarLevel = car;
		if (car) e.Player = null;
		var agent = enemy.GetComponent<NavMeshAgent>();
		agent.enabled = false;
		EngineHost.Run(1.05f);
		Assert.True(e.animation.IsPlaying(clip));
		Assert.Equal(!car, enemy.transform.forward.x > 0.99f);
		Assert.Equal(car, agent.enabled);
		Assert.Equal(1f, bar.fillAmount);
		Assert.False(muzzle.activeSelf);
		player.transform.position = new Vector3(10, 0, 0);
		EngineHost.Run(0.5f);
		Assert.False(agent.enabled);
		Assert.True(e.animation.IsPlaying("Fire"));
		Assert.Equal(0.9375f, bar.fillAmount);
	}

	[Fact]
	public void BankRobbersWaitForIsFiringThenHurtEvenTheDriver()
	{
		// Inside the bank, even 100 units away, no shot comes until isFiring is set; then one
		// lands within 0.1 seconds. Once the player drives, a further second still takes the bar
		// to 0.875 but plays no new sound.
		Robber(100, true);
		EngineHost.Run(1.05f);
		Assert.Equal(1f, bar.fillAmount);
		Assert.False(muzzle.activeSelf);
		StaticVariables.isFiring = true;
		EngineHost.Run(0.1f);
		Assert.Equal(0.9375f, bar.fillAmount);
		Assert.Single(sound.oneShots);
		StaticVariables.PersonCarControls = true;
		Make("Car", "CarPlayer");
		EngineHost.Run(1f);
		Assert.Equal(0.875f, bar.fillAmount);
		Assert.Single(sound.oneShots);
	}

	/// <summary>
	/// Rows give level, kills before the death, and the expected LevelCompleted and MidLevel with
	/// TotalEnemies 5. On level 9 a fifth kill sets both, a sixth only MidLevel, and a fourth
	/// neither. On level 1 a fifth kill completes without MidLevel.
	/// </summary>
	[Theory]
	[InlineData(9, 4, true, true)]
	[InlineData(9, 5, false, true)]
	[InlineData(9, 3, false, false)]
	[InlineData(1, 4, true, false)]
	public void DeathCountsOnceAndChecksLevelEndAndLevelNineMiddle(int level, int before, bool done, bool mid)
	{
		var e = Robber(10);
		StaticVariables.LevelCount = level;
		StaticVariables.TotalEnemies = 5;
		StaticVariables.noOfEnemyKilled = before;
		int raised = 0;
		EventBroadcaster.EventAction count = () => raised++;
		EventBroadcaster.EnemySoldierDestroyedEventMsg += count;
		// Thirteen calls count a single kill and raise EnemySoldierDestroyedEventMsg once; the
		// robber is deactivated only on level 9.
		for (int i = 0; i < 13; i++) e.EnemyDeath();
		EventBroadcaster.EnemySoldierDestroyedEventMsg -= count;
		Assert.Equal(before + 1, StaticVariables.noOfEnemyKilled);
		Assert.Equal(1, raised);
		EngineHost.Run(2.05f);
		Assert.Equal(done, StaticVariables.LevelCompleted);
		Assert.Equal(mid, StaticVariables.MidLevel);
		Assert.Equal(level != 9, enemy.activeSelf);
	}

	/// <summary>
	/// Rows give type, distance, bar loss in the first frame, police clip and when ObjectiveFail
	/// loads: 0 at once, 2 after about two seconds, -1 never. For example, SoliderAI at 45 units
	/// leaves the bar at 0.9994.
	/// </summary>
	[Theory]
	[InlineData(typeof(SoliderAI), 45f, 0.0006f, "idleCrouch with single fire", 0)]
	[InlineData(typeof(lookAt), 30f, 0.0007f, "idleCrouch with single fire", 2)]
	[InlineData(typeof(Level9AI), 8f, 0.0006f, "Shot_Rifle", 2)]
	[InlineData(typeof(EnemyAI), 45f, 0.0008f, null, -1)]
	public void ShootersDrainTheBarFlashAndKillThePlayer(Type t, float d, float rate, string clip, int fail)
	{
		Shooter(t, d);
		EngineHost.Step();
		Assert.Equal(1 - rate, bar.fillAmount, 5);
		Assert.True(enemy.transform.forward.x > 0.99f);
		if (clip != null) Assert.True(police.IsPlaying(clip));
		EngineHost.Run(0.35f);
		Assert.True(red.activeSelf);
		Assert.Equal(clip == null ? 0 : 1, sound.oneShots.Count);
		// 0.0005 is below every per-frame loss listed, so the next frames empty the bar and the
		// player loses aim. EnemyAI leaves aim off after it is set again; the others leave it on.
		bar.fillAmount = 0.0005f;
		EngineHost.Frames(2);
		Assert.False(pc.IsAimed);
		pc.IsAimed = true; EngineHost.Step();
		Assert.Equal(fail >= 0, pc.IsAimed);
		Assert.Equal(fail == 0, EngineHost.loads.Count > 0);
		// For a delayed fail nothing loads by 1.9 seconds, and ObjectiveFail is there after 2.1.
		EngineHost.Run(fail > 0 ? 1.9f : 0);
		Assert.Equal(fail == 0, EngineHost.loads.Count > 0);
		EngineHost.Run(0.2f);
		Assert.Equal(fail < 0 ? new string[0] : new[] { "ObjectiveFail" }, EngineHost.loads);
	}

	[Theory]
	[InlineData(typeof(SoliderAI), 60f)]
	[InlineData(typeof(lookAt), 40f)]
	public void OutOfRangeShootersWalkAndSpareTheBar(Type t, float d)
	{
		Shooter(t, d);
		// Beyond range the shooter's child 1 plays Walk, the bar stays full and no sound plays.
		EngineHost.Frames(2);
		Assert.Equal(1f, bar.fillAmount);
		Assert.True(enemy.transform.GetChild(1).GetComponent<Animation>().IsPlaying("Walk"));
		Assert.Empty(sound.oneShots);
	}

	[Fact]
	public void Level9AIHoldsBetweenTenAndThirtyAndWalksBeyond()
	{
		Shooter(typeof(Level9AI), 8);
		var agent = enemy.GetComponent<NavMeshAgent>();
		EngineHost.Step();
		float f = bar.fillAmount;
		Assert.False(agent.enabled);
		// Level9AI shoots at 8 with its agent off. At 20 with FirstFireCheck set it neither shoots
		// nor walks. At 40 it enables the agent, walks and clears FirstFireCheck. An inactive
		// player at 8 is not shot.
		player.transform.position = new Vector3(20, 0, 0);
		StaticVariables.FirstFireCheck = true;
		EngineHost.Frames(2);
		Assert.Equal(f, bar.fillAmount);
		Assert.False(agent.enabled || enemy.animation.IsPlaying("Walk"));
		player.transform.position = new Vector3(40, 0, 0);
		EngineHost.Step();
		Assert.True(agent.enabled && enemy.animation.IsPlaying("Walk"));
		Assert.False(StaticVariables.FirstFireCheck);
		player.transform.position = new Vector3(8, 0, 0);
		player.SetActive(false);
		EngineHost.Frames(2);
		Assert.Equal(f, bar.fillAmount);
	}

	/// <summary>
	/// EnemyAI shoots when FireCheck is set, at 100 units as well as 10, and with
	/// ContractKillerCheck set it holds fire if FireCheck is clear. SoliderAI holds fire on
	/// ContractKillerCheck even with FireCheck. The agent is on exactly when the bar does not
	/// drain.
	/// </summary>
	[Theory]
	[InlineData(typeof(EnemyAI), 100f, false, true, true)]
	[InlineData(typeof(EnemyAI), 10f, true, false, false)]
	[InlineData(typeof(EnemyAI), 10f, true, true, true)]
	[InlineData(typeof(SoliderAI), 10f, true, true, false)]
	public void ContractKillerLevelsSpareThePlayerUnlessEnemyAIHearsFire(Type t, float d, bool ck, bool fire, bool drains)
	{
		Shooter(t, d);
		StaticVariables.ContractKillerCheck = ck;
		StaticVariables.FireCheck = fire;
		EngineHost.Step();
		Assert.Equal(drains, bar.fillAmount < 1);
		Assert.Equal(!drains, enemy.GetComponent<NavMeshAgent>().enabled);
	}

	[Fact]
	public void TrafficPatrolsWaypointsPoliceSuspendsSpawnsAndParticlesGo()
	{
		var path = Make("Path");
		var w = new[] { new Vector3(5, 0, 0), new Vector3(0, 0, 5) };
		foreach (var v in w) Make("W", "Untagged", path).transform.position = v;
		var car = Make("Police");
		var agent = car.AddComponent<NavMeshAgent>();
		agent.speed = 8;
		var ai = car.AddComponent<AIGaldelor>();
		ai.PathParent = path.transform;
		ai.AIPlayer = agent;
		var sus = car.AddComponent<CollisionSCRIPTwithoutNavmesh>();
		var pos = Make("Positions", "Positions");
		Make("P0", "Untagged", pos).transform.position = new Vector3(1, 0, 0);
		var p1 = Make("P1", "Untagged", pos).transform;
		p1.position = new Vector3(0, 0, 2);
		p1.rotation = Quaternion.Euler(0, 90, 0);
		Make("Spawner").AddComponent<CreatingPrefeb>().Enemy = Make("Foe");
		var fx = Make("Fx");
		fx.AddComponent<Destorypartical>();
		float n0 = 9, n1 = 9;
		// Over 100 frames at agent speed 8, the car must come within 1 unit of both waypoints.
		for (int i = 0; i < 100; i++)
		{
			EngineHost.Step();
			n0 = Math.Min(n0, Vector3.Distance(car.transform.position, w[0]));
			n1 = Math.Min(n1, Vector3.Distance(car.transform.position, w[1]));
		}
		Assert.True(n0 < 1 && n1 < 1);
		var clones = new List<GameObject>();
		// Renaming each found clone to x lets the next Find return a clone not yet listed, so the
		// list holds each clone once.
		for (GameObject g; (g = GameObject.Find("Foe(Clone)")) != null; g.name = "x") clones.Add(g);
		Assert.Equal(2, clones.Count);
		// The two clones copy the position and yaw of the Positions children: (1, 0, 0) with yaw
		// 0, and (0, 0, 2) with yaw 90.
		Assert.Equal(new Vector3(1, 0, 0), clones[0].transform.position);
		Assert.Equal(p1.position, clones[1].transform.position);
		Assert.Equal(0, clones[0].transform.eulerAngles.y, 3);
		Assert.Equal(90, clones[1].transform.eulerAngles.y, 3);
		Assert.True(fx);
		Assert.DoesNotContain(Debug.messages, m => m.Contains("RatInitialize"));
		// Suspension stops the agent and holds the car still for 3.4 seconds, during which the
		// particle object is destroyed and the RatInitialize log appears. By 3.6 seconds the agent
		// is back with speed and acceleration 10.
		sus.PoliceCarAgentSuspension();
		var at = car.transform.position;
		Assert.False(agent.enabled);
		EngineHost.Run(3.4f);
		Assert.Equal(at, car.transform.position);
		Assert.False(fx);
		Assert.Contains(Debug.messages, m => m.Contains("RatInitialize"));
		EngineHost.Run(0.2f);
		Assert.True(agent.enabled && agent.speed == 10 && agent.acceleration == 10);
	}
}
