/*
 * Drives one enemy against the TPSA_PlayerController found in Start. Within 10 units of an active
 * player, it stops its NavMeshAgent, faces the player, plays Shot_Rifle and drains the
 * PlayerHealth image's fill. Beyond 30 units it walks again, and between 10 and 30 it keeps its
 * last state. At zero fill it kills the player and loads ObjectiveFail 2 seconds later.
 */
using UnityEngine;
using System.Collections;

public class Level9AI : MonoBehaviour {
 
	public GameObject police;
	public TPSA_PlayerController ShootingPlayer;
	public GameObject PlayerHealth;
	public GameObject RedImage;
	bool AnimationCheck=true;
	bool LevelFailCheck=true;
	// Use this for initialization
	void Start () {
		ShootingPlayer = FindObjectOfType(typeof(TPSA_PlayerController)) as TPSA_PlayerController;
	}
	
	// Update is called once per frame
	void Update () {
		float distToTarget = Vector3.Distance(ShootingPlayer.transform.position, gameObject.transform.position);
		
		if(distToTarget < 10.0f && ShootingPlayer.gameObject.activeInHierarchy)
		{
			// The drain is per frame, not per second: from a full 1.0 fill at 0.0006 per frame it
			// takes about 1667 frames, near 28 s at 60 fps.
			PlayerHealth.GetComponent<UnityEngine.UI.Image>().fillAmount -= 0.0006f;
			transform.LookAt(ShootingPlayer.transform.position);
			gameObject.GetComponent<NavMeshAgent>().enabled = false;
			police.animation.Play("Shot_Rifle");
			// AnimationCheck keeps only one red flash running at a time; wait sets it back to true
			// when the flash ends.
			if(AnimationCheck)
			{
				StartCoroutine(wait());
				AnimationCheck=false;
			}
		}
		else if(distToTarget > 30.0f)
		{
			gameObject.animation.Play("Walk");
			gameObject.GetComponent<NavMeshAgent>().enabled = true;
			StaticVariables.FirstFireCheck=false;
		}
		// Needs fillAmount to reach exactly 0. LevelFailCheck lets Die and the fail load run once.
		if(PlayerHealth.GetComponent<UnityEngine.UI.Image>().fillAmount==0 && LevelFailCheck)
		{
			LevelFailCheck=false;
			ShootingPlayer.Die();
			StartCoroutine(waitLevelFail());
		}
		
	}
		IEnumerator wait()
		{
			GameObject.Find("Main Camera").GetComponent<FireSoundScript>().EnemySound();
			for(int i=0 ;i<1 ;i++)
			{
				yield return new WaitForSeconds(0.3f);
				RedImage.SetActive(true);
				AnimationCheck=false;
				yield return new WaitForSeconds(0.3f);
				RedImage.SetActive(false);
				AnimationCheck=true;
			}
		}
		IEnumerator waitLevelFail()
		{
			yield return new WaitForSeconds(2);
			Application.LoadLevel("ObjectiveFail");
		}	
}
