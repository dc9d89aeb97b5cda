/*
 * Level-select screen that keeps the chosen level in StaticVariables.LevelCount. Start seeds it
 * with the highest unlocked level from PlayerPrefs and shows that level's sprite. The arrow
 * methods step it by one, and Update redraws the label and the lock, select and arrow buttons each
 * frame. Play shows the loading screen and loads the GamePlay scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelSelectionold : MonoBehaviour {
 
	AudioScript mAudioScript;
	public Sprite[] Levels;
	public Image sp;
	public GameObject farBtn;
	public GameObject BackBtn;
	
	public GameObject LockBtn;
	public GameObject SelectBtn;
	public Text LevelNo;
	 
	 

	int levelDisplay;
	public GameObject LoadingScreen;
	
	// Use this for initialization
	void Start () {
		mAudioScript=GameObject.Find("Main Camera").GetComponent<AudioScript>();
			mAudioScript.playMusic(-1);
		// GetInt returns 0 when the key is missing, so a first run skips the sprite; otherwise
		// sprites are indexed from 0, so level 3 shows Levels[2].
		levelDisplay=PlayerPrefs.GetInt(StaticVariables.LevelString);
		StaticVariables.LevelCount=levelDisplay;
		if(levelDisplay>0)
		{
			sp.GetComponent<Image>().overrideSprite = Levels[levelDisplay-1];
			LevelNo.text="Level  " + StaticVariables.LevelCount.ToString();
		}
	
	}
	 
	IEnumerator Loading()
	{
		 
		yield return new WaitForSeconds(1f);
		
	}
	public void GamePlay()
	{
		
		 sp.gameObject.SetActive(false);
		
	}
	public void Play(){
		LoadingScreen.SetActive(true);
		Application.LoadLevel("GamePlay");
		mAudioScript.playButtonClickSound();
	}
	public void BackwardPressed(){
		mAudioScript.playButtonClickSound();
		// LevelCount stays within 1 to Levels.Length because Update hides BackBtn at level 1 and
		// farBtn at the last level.
		StaticVariables.LevelCount--;
		LevelNo.text="Level  " + StaticVariables.LevelCount.ToString();
		sp.GetComponent<Image>().overrideSprite = Levels[StaticVariables.LevelCount-1];
	}
	public void FarwardPressed(){
		mAudioScript.playButtonClickSound();
		StaticVariables.LevelCount++;
		LevelNo.text="Level  " + StaticVariables.LevelCount.ToString();
		sp.GetComponent<Image>().overrideSprite = Levels[StaticVariables.LevelCount-1];
	}
	// Update is called once per frame
	void Update () {
		LevelNo.text="Level  " + StaticVariables.LevelCount.ToString();
		// With 4 levels unlocked, level 4 shows the select button and level 5 shows the lock.
		if(StaticVariables.LevelCount<= PlayerPrefs.GetInt(StaticVariables.LevelString) )
		{
			LockBtn.SetActive(false);
			SelectBtn.SetActive(true);
		}
		else{
			LockBtn.SetActive(true);
			SelectBtn.SetActive(false);
		}
		
		if(StaticVariables.LevelCount==1)
		{
			BackBtn.SetActive(false);
			farBtn.SetActive(true);
		}
		// At the last level BackBtn is not set here, so it keeps the state an earlier frame left
		// it in.
		if(StaticVariables.LevelCount==Levels.Length)
		{
			farBtn.SetActive(false);
		}
		if(StaticVariables.LevelCount>1 && StaticVariables.LevelCount< Levels.Length)
		{
			BackBtn.SetActive(true);
			farBtn.SetActive(true);
		}
	}
	public void HomeButtonFunc()
	{
		Time.timeScale=1;
		Application.LoadLevel("MainMenuScene");
	}
}
