/*
 * Counts level progress: a "Drop" object entering the trigger while StaticVariables.Check is false
 * adds one, and on level 2 a "car" collision plays the Char animation, hides the car and adds one
 * after 9 seconds.
 */
using UnityEngine;

public class StayPoint : MonoBehaviour {

    public GameObject Char;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider Col)
    {
        if (Col.gameObject.tag == "Drop" && !StaticVariables.Check)
        {
            StaticVariables.LevelCompCount++;
            print("Collision");
        }
    }

    void OnCollisionEnter(Collision Col)
    {
        if (Col.gameObject.tag == "car")
        {
            print("Inside CollisionEnter");
            if (StaticVariables.LevelCount == 2)
            {
                StaticVariables.IsAnim = true;
                Char.GetComponent<Animator>().enabled = true;
                Col.gameObject.SetActive(false);
                Invoke("AfterAnimFunc", 9f);
            }
        }
    }

    void AfterAnimFunc() { StaticVariables.LevelCompCount++; }
}
