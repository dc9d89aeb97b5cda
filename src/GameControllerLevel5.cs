/*
 * Runs one level's win and loss rules each frame, using state shared through static Constants
 * fields. Start resets time and level values and creates a timer from a prefab. OnEnable
 * subscribes EnemyDestroyed, so each destroyed soldier raises the kill count shown as
 * kills/target. When kills equal the target while health remains, Levelcompletion may unlock the
 * next level, then slides LevelCompleteLayer down and StopGame freezes time. Health at or below
 * zero calls GameOver instead.
 */
using UnityEngine;
using System.Collections;

public class GameControllerLevel5 : MonoBehaviour {
	
	public float Score;
	public float BestScore;
	public int TargetNoOfLevelEnemies;
	public int NoOfEnemiesDestroyed;
	
	public GameObject GameOverLayer;
	public GameObject GamePausedLayer;
	private Timer BloodScreenTimer;
	public GameObject onScreenBlood;
	
	public Camera HudCamera;
	
	public GameObject Player;
	
	public GameObject prefab_timer;
	public TextMesh EnemiesKillsText;
	// Use this for initialization
	void Start () {
		Constants.LevelCount=5;
		// Time.timeScale persists across scene loads, so it is reset here after GamePaused,
		// StopGame or GameOver has left it at 0.
		Time.timeScale=1.0f;
		onScreenBlood.SetActive(false);
		BloodScreenTimer = CreateTimer(3.0f);
		BloodScreenTimer.StartTimer();
		InitializeGameValues();
	
		
	}
	
	// Update is called once per frame
	void Update () {
		
		EnemiesKillsText.text=NoOfEnemiesDestroyed.ToString() +"/" + TargetNoOfLevelEnemies.ToString();
		
		Debug.Log("Player Health" + Constants.PlayerHealth);
		
		// The flash needs health under half: with playerTotalHealth 100 it needs health below 50,
		// plus a wave time above 0.5, and it fires only on frames where the timer's Toggle returns
		// true.
		if(Constants.PlayerHealth<Constants.playerTotalHealth/2 && Constants.TimeForWave>0.5 && BloodScreenTimer.Toggle())
		{
			if(Constants.isGameSlow==false){
			ShowBloodShot();}
			Debug.Log("Firing bullet new ");
		}

		//Check for Game Victory
		if(Constants.PlayerHealth>0.0f && Constants.IsLevelCompleted == false && NoOfEnemiesDestroyed == TargetNoOfLevelEnemies)
		{
			Debug.Log("Inside level completion checker");
			// Raising the flag before starting the coroutine stops this branch from firing again
			// on later frames, since the kill count stays at the target.
			Constants.IsLevelCompleted = true;
			StartCoroutine(Levelcompletion());
		}
		
		else if(Constants.PlayerHealth<=0.0f && Constants.isGameOver==false){
			Constants.isGameOver = true;
			GameOver();
		}
		
	}

public	void InitializeGameValues()
	{
		// Constants fields are static and outlive scene reloads, so each load restores full health
		// and clears the flags here.
		Constants.PlayerHealth = Constants.playerTotalHealth;
		Score=0;
		Constants.isGameOver=false;
		Constants.isGamePaused = false;
		Constants.IsLevelCompleted = false;
		TargetNoOfLevelEnemies=25;
		NoOfEnemiesDestroyed=0;
	}
	void OnEnable()
	{
		EventBroadcaster.EnemySoldierDestroyedEventMsg += new EventBroadcaster.EventAction(EnemyDestroyed);
	}
	
	void OnDisable()
	{
		EventBroadcaster.EnemySoldierDestroyedEventMsg -= new EventBroadcaster.EventAction(EnemyDestroyed);
		
	}
	public void EnemyDestroyed()
	{
		NoOfEnemiesDestroyed++;
		Debug.Log("Enemies Destroyed  =" + NoOfEnemiesDestroyed);
	}
	
	//Pause Controller
	public void GamePaused()
	{
		Constants.isGamePaused = true; 
		GamePausedLayer.SetActive(true);
		Time.timeScale = 0;
	}
	
	public void GameResume()
	{
		Debug.Log("Yahan Aya ha ");
		Constants.isGamePaused = false; 
		GamePausedLayer.SetActive(false);
		Time.timeScale = 1;
	}

	public void GameReload()
	{
		Constants.isGameOver=false;
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void GoToMainMenu()
	{
		Constants.isGameOver=false;
		Application.LoadLevel("MainMenuScene");
	}

	void ShowBloodShot()
	{
		onScreenBlood.SetActive(true);
		iTween.FadeTo (onScreenBlood, iTween.Hash ("alpha", 0,  "time", 0));
		// The previous call snaps alpha to 0 at once; this one fades in to 1 after 0.1 s over 0.2
		// s, and the next fades back out after 0.6 s.
		iTween.FadeTo (onScreenBlood, iTween.Hash ("alpha", 1, "oncompletetarget", gameObject, "delay", 0.1, "time", 0.2));
		iTween.FadeTo (onScreenBlood, iTween.Hash ("alpha", 0,  "oncompletetarget", gameObject, "delay", 0.6));
	}


	private Timer CreateTimer(float delay_)
	{
		GameObject timerObject;
		timerObject = (GameObject) Instantiate(prefab_timer, Vector3.zero, Quaternion.identity);
		Timer timer = timerObject.GetComponent<Timer>();
		
		timer.SetTimeDuration(delay_);
		return timer;
	}

	IEnumerator Levelcompletion()
	{
		// Only clearing the highest unlocked level unlocks one more: with 5 unlocked and
		// LevelCount 5 it stores 6, while replaying with 7 unlocked leaves the value unchanged.
		if(Constants.LevelCount == PlayerPrefs.GetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED))
		{
			PlayerPrefs.SetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED, PlayerPrefs.GetInt(Constants.PLAYER_PREF_LEVELS_UNLOCKED) + 1);
		}

		yield return new WaitForSeconds(0.1f);
		StartNewLevel();
	}
	private void StartNewLevel()
	{
		StartNewWaveAnimation();
	}
	public void StartNewWaveAnimation(){
		GameObject LevelCompleteLayer = GameObject.Find("LevelCompleteLayer");
		// GameObject.Find only returns active objects, so the layer must be active here; it moves
		// 6 units down after 1.2 s, then StopGame runs on this object.
		iTween.MoveBy(LevelCompleteLayer,iTween.Hash("y",-6.0f,"easeType","easeInOutExpo","loopType","none","delay",1.2f,"oncomplete","StopGame","oncompletetarget",gameObject));
	}

	public void ContinueGamewithNewMission()
	{
		Application.LoadLevel("SelectLevel");
	}
	public void StopGame()
	{
		Constants.isGamePaused = true;
		Time.timeScale = 0;
		
	}
	public void GameOver()
	{
		onScreenBlood.SetActive(true);
		
		Time.timeScale = 0;
		Constants.isGameOver = true;
		GameOverLayer.SetActive(true);
	}
}
