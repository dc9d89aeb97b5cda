/*
 * Each frame, measures the distance to the object tagged Player. Within 50 units it faces the
 * player, plays a firing animation and drains the health image; beyond 50 it walks. Neither
 * happens while ContractKillerCheck is true, or at exactly 50. A coroutine flashes a red overlay,
 * and when health empties the player dies and the fail scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SoliderAI : MonoBehaviour {
	public GameObject PlayerHealth;
	public GameObject RedImage;
	private bool AnimationCheck=true;
	public TPSA_PlayerController ShootingPlayer;
	public GameObject police;
	// Use this for initialization
	void Start () {

		ShootingPlayer = FindObjectOfType (typeof(TPSA_PlayerController)) as TPSA_PlayerController;
	}

	// Update is called once per frame
	void Update () {

		float distance=Vector3.Distance (GameObject.FindWithTag ("Player").transform.position, gameObject.transform.position);
		if (distance < 50 && StaticVariables.ContractKillerCheck==false) {
			// Drains 0.0006 per frame, so a full bar of 1 empties after about 1667 frames in
			// range, which depends on frame rate.
			PlayerHealth.GetComponent <Image> ().fillAmount-=0.0006f;

			gameObject.transform.LookAt (GameObject.FindWithTag ("Player").transform.position);
			police.animation.Play("idleCrouch with single fire");
			if(AnimationCheck)
			{
				StartCoroutine(wait());
				// This blocks new flashes until wait sets the flag back to true after 0.6 seconds.
				AnimationCheck=false;
				
			}
			}
		else if(distance>50 && StaticVariables.ContractKillerCheck==false)
		{
			gameObject.transform.GetChild (1).animation.Play ("Walk");
			
		}    
			
	
		if(PlayerHealth.GetComponent <Image> ().fillAmount==0){
			ShootingPlayer.Die();

			Application.LoadLevel("ObjectiveFail");

		}
			}

	IEnumerator wait()
	{
		GameObject.Find("Main Camera").GetComponent<FireSoundScript>().EnemySound();
		for (int i=0; i<1; i++) {
						yield return new WaitForSeconds (0.3f);
						RedImage.SetActive (true);
						AnimationCheck=false;
						yield return new WaitForSeconds (0.3f);
						RedImage.SetActive (false);
						AnimationCheck=true;
				}
		
	}
}
