/*
 * Knocks down a Head-tagged NavMeshAgent character that collides with this object. It also slows
 * time and starts a coroutine that shows bikeControl, restores time and hides the character. On
 * level 6 each hit also adds to StaticVariables.LevelCompCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BikeHit : MonoBehaviour
{
    public GameObject[] Pivot;
    public GameObject bikeControl;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision Col)
    {
        if (Col.gameObject.tag == "Head")
        {
            // The agent is turned off and the Rigidbody made non-kinematic so that physics, not
            // navigation, moves the body. It is then pushed backward 100 units and tipped 80
            // degrees.
            Col.gameObject.GetComponent<NavMeshAgent>().enabled = false;
            Col.gameObject.GetComponent<NavMeshAgent>().acceleration = 0;
            Col.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            Col.gameObject.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * -100);
            Col.gameObject.transform.Rotate(new Vector3(0,0,-80));
            Col.gameObject.animation.Play("Idle_Combat_Neck");
            if (StaticVariables.LevelCount == 6)
            {
                StaticVariables.LevelCompCount++;
            }
            // Retagging stops later contacts with the same body from matching "Head" again.
            Col.gameObject.tag = "Untagged";
            Time.timeScale = 0.3f;
            // Every level starts BikeSpeedFunc. Level 6 reaches it only through the second check,
            // while level 10 passes both checks and starts it twice.
            if (StaticVariables.LevelCount != 6)
            {
                StartCoroutine(BikeSpeedFunc(Col));
            }
            if (StaticVariables.LevelCount == 6 || StaticVariables.LevelCount == 10)
            {
                StartCoroutine(BikeSpeedFunc(Col));
            }
        }


    }
    /// <summary>
    /// WaitForSeconds runs on scaled time, so at timeScale 0.3 the first 1 s wait takes about 3.3 s
    /// of real time.
    /// </summary>
    IEnumerator BikeSpeedFunc(Collision other)
    {

        yield return new WaitForSeconds(1.0f);
        bikeControl.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        Time.timeScale = 1.0f;
        other.gameObject.SetActive(false);



    }
}
