/*
 * Attacks the Player-tagged object every frame while it is in range. The enemy drains a shared
 * health Image, faces the player, stops navigating and flashes RedImage. When the health fill
 * reaches zero it calls Die on the scene's TPSA_PlayerController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class EnemyAI : MonoBehaviour
{
    bool AnimationCheck = true; 
    bool check;

    public GameObject PlayerHealth;
    public GameObject RedImage;
    
    public TPSA_PlayerController  ShootingPlayer;

    int TargetIndex;
    // Use this for initialization
    void Start()
    {
		AnimationCheck = true;
		check = false;
		ShootingPlayer = FindObjectOfType<TPSA_PlayerController> ();

    }

    // Update is called once per frame
    void Update()
    {
        float Dis = Vector3.Distance(GameObject.FindWithTag("Player").transform.position, this.gameObject.transform.position);
        // && binds tighter than ||, so FireCheck alone starts the attack at any distance.
        // Otherwise the player must be under 50 units away and ContractKillerCheck must be false.
        if (Dis < 50 && !StaticVariables.ContractKillerCheck|| StaticVariables.FireCheck == true)
        {
            // This drain is per frame, so at 60 frames per second a full bar empties in about 1250
            // frames, around 21 s.
            PlayerHealth.GetComponent<Image>().fillAmount -= 0.0008f;
            transform.LookAt(GameObject.FindWithTag("Player").transform.position);
            this.gameObject.GetComponent<NavMeshAgent>().enabled= false;
            if (AnimationCheck)
            {
                StartCoroutine(wait());
                AnimationCheck = false;
            }
           
        
        }
        // Image clamps fillAmount to the range 0 to 1, so the repeated subtraction lands on
        // exactly 0. Die is then called on every later frame.
        if(PlayerHealth.GetComponent<Image>().fillAmount == 0)
        {
            ShootingPlayer.Die();
        }

    }
    /// <summary>
    /// Each run flashes RedImage three times, 0.3 s on and 0.3 s off. AnimationCheck returns to
    /// true after every 0.6 s cycle, which lets Update start another run while the attack
    /// continues.
    /// </summary>
    IEnumerator wait()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.3f);
            RedImage.SetActive(true);
            AnimationCheck = false;
            yield return new WaitForSeconds(0.3f);
            RedImage.SetActive(false);
            AnimationCheck = true;

        }
       
    }
}
