/*
 * Handles the pause menu's buttons: pausing sets time scale to 0 and the shared pause flag, then
 * hides the gameplay UI and shows the pause panel, and resuming reverses this. The other buttons
 * load scenes. Start resets the shared static state so every scene load begins unpaused.
 */
using UnityEngine;

public class PauseMenuButtons : MonoBehaviour {
	
	public GameObject PauseObj;
	public GameObject LaodingImg;
	public GameObject Controls;
	public GameObject GamePlayBtns;
	public GameObject Pausebtn;
	public GameObject timeBar;
	// Use this for initialization
	void Start () {
		StaticVariables.reset ();
		Time.timeScale = 1;
		StaticVariables.game_Pause = false;
	}
	
	public void PausePressed()
	{
		Time.timeScale = 0;
		StaticVariables.game_Pause = true;
		Controls.SetActive(false);
		GamePlayBtns.SetActive (false);
		Pausebtn.SetActive (false);
		timeBar.SetActive (false);
		PauseObj.SetActive(true);
	}
	public void MainMenuPressed()
	{
		Application.LoadLevel("MainMenuScene");
	}


	public void RestartPressed()
	{
		PauseObj.SetActive(false);

		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void ResumePressed()
	{
		Time.timeScale = 1;
		StaticVariables.game_Pause = false;
		// Only one control group comes back, chosen by the shared PersonCarControls flag, even
		// though pausing hid both.
		if(StaticVariables.PersonCarControls){
			Controls.SetActive(true);
				}
		else {
			GamePlayBtns.SetActive (true);		
			}
		PauseObj.SetActive(false);
		Pausebtn.SetActive (true);
		timeBar.SetActive (true);
	}
	public void NextPressed()
	{
		LaodingImg.SetActive(true);
		Loading ();

	}

	void Loading()
	{
		Application.LoadLevel ("LevelSelection");
	}
}
