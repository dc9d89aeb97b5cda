/*
 * Checks the menu-side scripts: level paging and launch, the pause menu, the fade overlay, the
 * sound manager and the enemy fire sound. Selection builds a camera with an AudioSource and
 * AudioScript, plus a selector with three level sprites and its buttons. au is kept so a test can
 * inspect the looping music and the oneShots list the source records. Scene changes are read from
 * EngineHost.loads after a step, and sound is switched through StaticVariables.soundsEnabled or
 * the saved music and sound prefs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : HostTest
{
	/// <summary>
	/// Set by Selection; its source carries both the menu music and the button clicks.
	/// </summary>
	AudioScript au;
	LevelSelectionold Selection()
	{
		GameObject cam = Make("Main Camera");
		cam.AddComponent<AudioSource>();
		au = cam.AddComponent<AudioScript>();
		au.MenuMusic = new AudioClip(); au.ButtonClick = new AudioClip();
		var s = Make("Sel").AddComponent<LevelSelectionold>();
		s.Levels = new[] { new Sprite(), new Sprite(), new Sprite() };
		s.sp = Make("Sp").AddComponent<Image>();
		s.LevelNo = Make("No").AddComponent<Text>();
		s.farBtn = Make("F"); s.BackBtn = Make("B"); s.LockBtn = Make("L"); s.SelectBtn = Make("S"); s.LoadingScreen = Make("LS");
		s.LoadingScreen.SetActive(false);
		return s;
	}

	[Fact]
	public void LevelSelectionPagesThroughLevelsAndPlays()
	{
		// A saved level of 2 selects sprite index 1, and the label is expected as "Level  2" with
		// two spaces.
		PlayerPrefs.SetInt(StaticVariables.LevelString, 2);
		var s = Selection();
		AudioSource a = au.audio;
		EngineHost.Step();
		Assert.Same(s.Levels[1], s.sp.overrideSprite);
		Assert.Equal("Level  2", s.LevelNo.text);
		Assert.True(s.SelectBtn.activeSelf && !s.LockBtn.activeSelf);
		Assert.True(a.isPlaying && a.loop && a.clip == au.MenuMusic);
		// Level 3 at index 2 is locked, so the lock button replaces select, and forward hides on
		// the last sprite.
		s.FarwardPressed(); EngineHost.Step();
		Assert.Same(s.Levels[2], s.sp.overrideSprite);
		Assert.True(s.LockBtn.activeSelf && !s.SelectBtn.activeSelf && !s.farBtn.activeSelf && s.BackBtn.activeSelf);
		// Two back presses from index 2 reach index 0, where back hides and forward returns.
		s.BackwardPressed(); s.BackwardPressed(); EngineHost.Step();
		Assert.Same(s.Levels[0], s.sp.overrideSprite);
		Assert.True(!s.BackBtn.activeSelf && s.farBtn.activeSelf);
		s.Play();
		Assert.True(s.LoadingScreen.activeSelf);
		// Four clicks: one forward, two back and the play press.
		Assert.Equal(4, a.oneShots.FindAll(c => c == au.ButtonClick).Count);
		EngineHost.Step();
		Assert.Equal(new[] { "GamePlay" }, EngineHost.loads);
	}

	[Fact]
	public void LevelSelectionWithNothingSavedAndSoundsOffThenHome()
	{
		// With no saved level no sprite is chosen, and with sounds off neither music nor clicks
		// play.
		StaticVariables.soundsEnabled = false;
		var s = Selection();
		EngineHost.Step();
		Assert.Null(s.sp.overrideSprite);
		s.FarwardPressed();
		Assert.False(au.audio.isPlaying);
		Assert.Empty(au.audio.oneShots);
		// Time is stopped first to show that the home button restores a scale of 1 before loading.
		Time.timeScale = 0;
		s.HomeButtonFunc(); EngineHost.Step();
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(new[] { "MainMenuScene" }, EngineHost.loads);
	}

	[Fact]
	public void PauseMenuPausesResumesAndGoesNext()
	{
		var p = Pause();
		// A half scale and both flags set before the first step are expected back in play state
		// after the menu starts.
		Time.timeScale = 0.5f; StaticVariables.GameOver = StaticVariables.game_Pause = true;
		EngineHost.Step();
		Assert.True(Time.timeScale == 1 && !StaticVariables.GameOver && !StaticVariables.game_Pause);
		p.PausePressed();
		Assert.Equal(0, Time.timeScale);
		Assert.True(p.PauseObj.activeSelf && !p.Controls.activeSelf && !p.GamePlayBtns.activeSelf && !p.Pausebtn.activeSelf && !p.timeBar.activeSelf);
		p.ResumePressed();
		Assert.Equal(1, Time.timeScale);
		Assert.True(!p.PauseObj.activeSelf && !p.Controls.activeSelf && p.GamePlayBtns.activeSelf && p.Pausebtn.activeSelf && p.timeBar.activeSelf);
		p.NextPressed();
		Assert.True(p.LaodingImg.activeSelf);
		EngineHost.Step();
		Assert.Equal(new[] { "LevelSelection" }, EngineHost.loads);
	}

	[Fact]
	public void PauseMenuResumesDrivingControlsRestartsAndGoesHome()
	{
		var p = Pause();
		EngineHost.Step();
		// With the car-controls flag on, resume brings back the driving controls instead of the
		// gameplay buttons.
		StaticVariables.PersonCarControls = true;
		p.PausePressed(); p.ResumePressed();
		Assert.True(p.Controls.activeSelf && !p.GamePlayBtns.activeSelf);
		// The restart is expected to load by name: loadedLevel 1 indexes levelNames and gives
		// Level3.
		Application.levelNames.AddRange(new[] { "MainMenuScene", "Level3" });
		Application.loadedLevel = 1;
		p.PausePressed(); p.RestartPressed();
		Assert.False(p.PauseObj.activeSelf);
		EngineHost.Step();
		p.MainMenuPressed(); EngineHost.Step();
		Assert.Equal(new[] { "Level3", "MainMenuScene" }, EngineHost.loads);
	}

	[Fact]
	public void FadeInThenOutWithItsTimeScales()
	{
		GameObject img = Make("Fade");
		Image i = img.AddComponent<Image>();
		var f = Make("M").AddComponent<FaddingMenu>();
		f.FadingImage = img;
		EngineHost.Step();
		Assert.False(img.activeSelf);
		Assert.Equal(0f, i.canvasRenderer.GetAlpha());
		// Fade-in shows the image at time scale 0.4 and reaches full alpha within 1.9 s. By 2.1 s
		// it is fading out at 0.1 with alpha 0, and between 3.9 s and 4.1 s the image hides and
		// time returns to 1.
		f.FadeIn();
		Assert.True(img.activeSelf);
		Assert.Equal(0.4f, Time.timeScale);
		EngineHost.Run(1.9f);
		Assert.Equal(1f, i.canvasRenderer.GetAlpha());
		Assert.Equal(0.4f, Time.timeScale);
		EngineHost.Run(0.2f);
		Assert.Equal(0f, i.canvasRenderer.GetAlpha());
		Assert.Equal(0.1f, Time.timeScale);
		EngineHost.Run(1.8f);
		Assert.True(img.activeSelf);
		EngineHost.Run(0.2f);
		Assert.False(img.activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(0)]
	public void SoundManagerFollowsSavedMusicAndSoundPreferences(int on)
	{
		// The prefs are written only when on is 1, and both unset prefs are expected to keep the
		// manager silent.
		if (on == 1) { PlayerPrefs.SetInt(Constants.GAME_MUSIC, 1); PlayerPrefs.SetInt(Constants.GAME_SOUNDS, 1); }
		GameObject g = Make("Sound");
		AudioSource a = g.AddComponent<AudioSource>();
		var m = g.AddComponent<SoundManagerScript>();
		m.SniperGunSound = new AudioClip(); m.ReloadSound = new AudioClip(); m.SoldierGunSound = new AudioClip();
		EngineHost.Step();
		// Two clips are triggered by method name and one by a direct call; all three are expected
		// as one-shots in that order.
		g.SendMessage("Play_SniperGun_Sound");
		g.SendMessage("Play_Reload_Sound");
		m.PlaySoldierGunSound();
		Assert.Equal(on == 1, a.isPlaying);
		Assert.Equal(on == 1 ? new[] { m.SniperGunSound, m.ReloadSound, m.SoldierGunSound } : new AudioClip[0], a.oneShots);
	}

	[Fact]
	public void EnemyFireSoundPlaysOnce()
	{
		GameObject g = Make("Enemy");
		var f = g.AddComponent<FireSoundScript>();
		f.FireSound = new AudioClip();
		g.AddComponent<AudioSource>();
		f.EnemySound();
		Assert.Equal(new[] { f.FireSound }, g.GetComponent<AudioSource>().oneShots);
	}
}
