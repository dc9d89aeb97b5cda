/*
 * Enemy behaviour: within 35 units it faces the player, drains the health bar each frame, plays a
 * firing animation and flashes a red overlay; farther away it walks.
 */
using UnityEngine;
using System.Collections;

public class lookAt : MonoBehaviour {
	public GameObject Prisons;
	public GameObject PlayerHealth;
	public GameObject RedImage;
	public GameObject police;
	bool AnimationCheck = true;
	bool LevelFailCheck = true;
	public TPSA_PlayerController ShootingPlayer;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		ShootingPlayer = FindObjectOfType<TPSA_PlayerController>();
		// At empty health this kills the player once and loads "ObjectiveFail" after 2 s.
		if (PlayerHealth.GetComponent<UnityEngine.UI.Image>().fillAmount == 0 && LevelFailCheck) {
			LevelFailCheck = false;
			ShootingPlayer.Die ();
			StartCoroutine(waitLevelFail());
		}
		float playerdist = Vector3.Distance (GameObject.FindWithTag ("Player").transform.position, gameObject.transform.position);
		if (playerdist < 35) {
			// A fixed per-frame drain: going from full (1) to empty takes about 1429 frames, about
			// 24 s at 60 fps.
			PlayerHealth.GetComponent<UnityEngine.UI.Image> ().fillAmount -= 0.0007f;
			transform.LookAt (GameObject.FindWithTag ("Player").transform.position);
			police.animation.Play ("idleCrouch with single fire");
			// AnimationCheck keeps only one flash coroutine running; wait clears it and then
			// restores it.
			if (AnimationCheck == true) {
				StartCoroutine (wait ());
				AnimationCheck = false;
			}
		} else if (playerdist > 35) {
			gameObject.transform.GetChild (1).animation.Play ("Walk");
		}
	}
	IEnumerator wait()	{
		GameObject.Find ("Main Camera").GetComponent<FireSoundScript> ().EnemySound();
		// The loop runs once: the red overlay turns on after 0.3 s and off after another 0.3 s.
		for (int i = 0; i < 1; i++)
		{		
			yield return new WaitForSeconds(0.3f);
			RedImage.SetActive (true);
			AnimationCheck = false;
			yield return new WaitForSeconds(0.3f);
			RedImage.SetActive (false);
			AnimationCheck = true;
		}
	}

	IEnumerator waitLevelFail()	{
		yield return new WaitForSeconds(2f);
		Application.LoadLevel ("ObjectiveFail");
	}
}
