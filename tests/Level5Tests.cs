/*
 * Checks the level-five controller end to end. Level builds the controller with a timer prefab, a
 * blood overlay, a kill counter and hidden game-over and paused layers, then steps once so
 * start-up code runs before the test acts. Robber builds an enemy, and Tap places a tagged
 * collider in front of a layer script and presses the mouse. Results are read back from the kill
 * text, the shared Constants flags, Time.timeScale, player prefs and the host's list of scene
 * loads.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Level5Tests : HostTest
{
	/// <summary>
	/// Both are set by Level, and Robber and Tap read gc, so Level must run first in every test.
	/// </summary>
	GameControllerLevel5 gc;
	GameObject blood;

	/// <summary>
	/// Starts inactive so a test can tell when the controller shows the layer.
	/// </summary>
	static GameObject Off(string n) { var g = Make(n); g.SetActive(false); return g; }

	void Level()
	{
		var t = Make("Timer"); t.AddComponent<Timer>();
		gc = Make("GC").AddComponent<GameControllerLevel5>();
		gc.prefab_timer = t;
		(gc.onScreenBlood = blood = Make("Blood")).AddComponent<SpriteRenderer>();
		gc.EnemiesKillsText = Make("Kills").AddComponent<TextMesh>();
		gc.GameOverLayer = Off("Over"); gc.GamePausedLayer = Off("Paused");
		EngineHost.Step();
	}

	void Tap(string tag)
	{
		// The tag chooses which button the layer reacts to; this collider is what the press at
		// (480, 320) is expected to hit.
		var b = Make("Button", tag); b.AddComponent<BoxCollider>(); b.transform.position = new Vector3(0, 0, 5);
		var l = Make("Layer").AddComponent<PauseOrGameOverLayerScript>();
		l.GameController = gc.gameObject; l.HUDCamera = Make("HudCam").AddComponent<Camera>();
		// The mouse is held down with no release, and the single step after it is the only frame
		// the layer sees the press.
		EngineHost.SetMouse(new Vector3(480, 320, 0), true, false);
		EngineHost.Step();
	}

	EnemyScript Robber()
	{
		var r = Make("Robber"); r.AddComponent<Animation>(); var e = r.AddComponent<EnemyScript>();
		e.anim = new EnemyScript.Anim { FireAnimation = new AnimationClip { name = "Fire" }, DeathAnimation = new AnimationClip { name = "Die" } };
		// Five children exist so that GetChild(4) is valid; only that last child gets a
		// SpriteRenderer.
		for (int i = 0; i < 5; i++) Make("c", "Untagged", r);
		r.transform.GetChild(4).gameObject.AddComponent<SpriteRenderer>();
		e.Player = Make("Player"); e.prefab_timer = gc.prefab_timer;
		return e;
	}

	[Fact]
	public void RobberKillsCountToTwentyFiveThenLevelSixUnlocksAndGameStops()
	{
		PlayerPrefs.SetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED, 5);
		var lc = Make("LevelCompleteLayer");
		Level();
		var e = Robber();
		// The counter is expected to read 0/25 after ten EnemyDeath calls on one robber and 1/25
		// after twelve.
		for (int i = 0; i < 10; i++) e.EnemyDeath();
		EngineHost.Step();
		Assert.Equal("0/25", gc.EnemiesKillsText.text);
		e.EnemyDeath(); e.EnemyDeath(); EngineHost.Step();
		Assert.Equal("1/25", gc.EnemiesKillsText.text);
		// Each broadcast counts one, so 1 + 23 = 24 leaves the level open and the next one makes
		// 25 and completes it.
		for (int i = 0; i < 23; i++) EventBroadcaster.EnemySoldierDestroyed();
		EngineHost.Step();
		Assert.False(Constants.IsLevelCompleted);
		EventBroadcaster.EnemySoldierDestroyed(); EngineHost.Step();
		Assert.True(Constants.IsLevelCompleted);
		// The unlock count was 5, so finishing level five from the highest unlocked level raises
		// it to 6.
		Assert.Equal(6, PlayerPrefs.GetInt(StaticVariables.LevelString));
		// The level-complete layer is expected at y 0 after 1.2 s and at y -6 after 2.4 s, with
		// time then stopped and the game marked paused.
		EngineHost.Run(1.2f);
		Assert.Equal(0f, lc.transform.position.y);
		EngineHost.Run(1.2f);
		Assert.Equal(-6f, lc.transform.position.y);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Constants.isGamePaused);
	}

	[Fact]
	public void TapOnResumeWhilePausedResumesTheGame()
	{
		Level(); gc.GamePaused(); Tap("ResumeButton");
		Assert.False(Constants.isGamePaused || gc.GamePausedLayer.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>
	/// With 7 unlocked and health 100 the level completes but the count stays 7. With health 0 or
	/// -1 the same 25 kills give game over instead: blood and the over layer show, time stops and 5
	/// is left unchanged.
	/// </summary>
	[Theory]
	[InlineData(7, 100, 7)]
	[InlineData(5, 0, 5)]
	[InlineData(5, -1, 5)]
	public void VictoryNeedsHealthAndUnlocksOnlyFromTheHighestLevel(int unlocked, float health, int after)
	{
		PlayerPrefs.SetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED, unlocked);
		Make("LevelCompleteLayer"); Level();
		// Setting the kill count directly skips the broadcasts, and the next step is where it is
		// weighed against health.
		gc.NoOfEnemiesDestroyed = 25; Constants.PlayerHealth = health;
		EngineHost.Step();
		Assert.Equal(health > 0, Constants.IsLevelCompleted);
		Assert.Equal(after, PlayerPrefs.GetInt(StaticVariables.LevelString));
		Assert.Equal(health <= 0, Constants.isGameOver);
		Assert.Equal(health <= 0, gc.GameOverLayer.activeSelf && blood.activeSelf);
		Assert.Equal(health <= 0 ? 0f : 1f, Time.timeScale);
	}

	[Fact]
	public void BloodFlashesBelowHalfHealthAtMostEveryThreeSeconds()
	{
		// With a wave every second at distance 20, health is expected at exactly 50 after 8.5 s
		// with no blood yet. By 9.18 s the blood shows at alpha 0, it reaches 1 after 0.4 s more
		// and falls back to 0 after another 1.5 s.
		Constants.isGameSlow = false; Constants.TimeForWave = 1;
		Level(); var e = Robber();
		e.insideBank = false; e.MuzzleFlash = Make("Flash"); StaticVariables.LevelDistance = 20;
		e.PlayerHealthSript = Make("Bar").AddComponent<Image>().gameObject.AddComponent<PlayerHealth>();
		(e.SoundManager = Make("Sounds")).AddComponent<AudioSource>();
		e.SoundManager.AddComponent<SoundManagerScript>();
		EngineHost.Run(8.5f);
		Assert.Equal(50f, Constants.PlayerHealth);
		Assert.False(blood.activeSelf);
		EngineHost.Run(0.68f);
		var sr = blood.GetComponent<SpriteRenderer>();
		Assert.True(blood.activeSelf);
		Assert.Equal(0f, sr.color.a);
		EngineHost.Run(0.4f); Assert.Equal(1f, sr.color.a);
		EngineHost.Run(1.5f); Assert.Equal(0f, sr.color.a);
		// No tween remains at about 12.1 s and a new one starts by 12.3 s, a little over three
		// seconds after the first flash.
		EngineHost.Run(1f); Assert.Null(blood.GetComponent<iTween>());
		EngineHost.Run(0.2f); Assert.NotNull(blood.GetComponent<iTween>());
	}

	[Fact]
	public void PauseResumeHomeAndADisabledControllerStopsCounting()
	{
		Level(); gc.GamePaused();
		Assert.True(Constants.isGamePaused && gc.GamePausedLayer.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		gc.GameResume();
		Assert.False(Constants.isGamePaused || gc.GamePausedLayer.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		// While the component is disabled a broadcast kill is expected not to count.
		gc.enabled = false; EventBroadcaster.EnemySoldierDestroyed();
		Assert.Equal(0, gc.NoOfEnemiesDestroyed);
		// loadedLevel 99 makes the reload appear as the load "99", so it is told apart from the
		// main-menu load.
		Application.loadedLevel = 99; gc.GameReload(); EngineHost.Step();
		Constants.isGameOver = true; gc.GoToMainMenu(); EngineHost.Step();
		Assert.False(Constants.isGameOver);
		Assert.Equal(new[] { "99", "MainMenuScene" }, EngineHost.loads);
	}

	/// <summary>
	/// Taps are ignored while the game is not over. Once it is over, Home loads the main menu and
	/// Retry reloads the current level, 99.
	/// </summary>
	[Theory]
	[InlineData("HomeButton", false, "")]
	[InlineData("HomeButton", true, "MainMenuScene")]
	[InlineData("RetryButton", true, "99")]
	public void TapLayerIgnoresPlayAndRetriesOrGoesHomeWhenOver(string tag, bool over, string load)
	{
		Level(); Constants.isGameOver = over; Application.loadedLevel = 99;
		Tap(tag);
		Assert.Equal(load, string.Join(",", EngineHost.loads));
	}
}
