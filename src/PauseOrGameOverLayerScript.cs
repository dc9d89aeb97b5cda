/*
 * While the game is paused or over, a left click is cast as a ray from the HUD camera, and the tag
 * of the hit collider picks resume, retry or home.
 */
using UnityEngine;

public class PauseOrGameOverLayerScript : MonoBehaviour {

	Ray ray ;
	RaycastHit hit;
	public GameObject GameController;
	public Camera HUDCamera;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (Constants.isGamePaused || Constants.isGameOver)
		{
			if (Input.GetMouseButtonDown(0))
				
			{
				ray = HUDCamera.ScreenPointToRay(Input.mousePosition);
				
				if (Physics.Raycast (ray, out hit))
				{
					if(hit.collider.tag == "ResumeButton")
					{
						GameController.SendMessage("GameResume");
						
					}
					if(hit.collider.tag == "RetryButton")
					{
						// Reloads the current level by its index to restart it.
						Application.LoadLevel(Application.loadedLevel);
					}
					if(hit.collider.tag == "HomeButton")
					{
						GameController.SendMessage("GoToMainMenu");
					}
				}
				
			}
			
		}
	}
}
