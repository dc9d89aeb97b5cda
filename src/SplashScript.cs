using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SplashScript : MonoBehaviour {



	
	// Use this for initialization
	void Start () {
		StartCoroutine (wait ());
	}
	
	// Update is called once per frame
	void Update () {
						
	
	
	}
	IEnumerator wait()
	{
		
		// Scaled time, so this is 1.5 seconds only at normal timeScale.
		yield return new WaitForSeconds (1.5f);
		Application.LoadLevel ("MainMenuScene");
	}
}
