/*
 * Flashes FadingImage in slow motion: FadeIn shows it and slows time, then FadeOut and Disable
 * fade it away and restore normal speed.
 */
using UnityEngine;
using UnityEngine.UI;


public class FaddingMenu : MonoBehaviour {

	public GameObject FadingImage;




	// Use this for initialization
	void Start () {
					FadingImage.GetComponent<Image> ().CrossFadeAlpha (0f, 0f, true);
				
				FadingImage.SetActive (false);
	}
		


	// Update is called once per frame
	void Update () 
	{
	}



	public void FadeIn() {
					FadingImage.SetActive (true);
				FadingImage.GetComponent<Image> ().CrossFadeAlpha (0f, 0f, true); 
				FadingImage.GetComponent<Image> ().CrossFadeAlpha (1f, 1f, true); 

										Time.timeScale = 0.4f;
									
			// Invoke counts scaled time, so this 2 s waits about 5 real seconds; the fades ignore
			// time scale.
			Invoke("FadeOut", 2f);
	}

	public void FadeOut() {
		FadingImage.GetComponent<Image> ().CrossFadeAlpha (0f, 0.5f, true); 
		Invoke("Disable", 2f);

		Time.timeScale = 0.1f;
		}

	void Disable () {
		Time.timeScale = 1f;
		FadingImage.SetActive (false);
	}
}
