/*
 * Each frame this picks a tagged target from global level flags: the car target or robber on car
 * levels, the rescue point on rescue levels, and otherwise the reach point until parking is
 * reached, after which it keeps its last target. It shows the arrow's mesh only under person-car
 * controls.
 */
using UnityEngine;

public class ArrowLookAt : MonoBehaviour {
	private Transform target;

	// Use this for initialization
	void Start () 
	{
		target = GameObject.FindWithTag("ReachPoint").transform;
	}

	private bool oneTime=true;
	// Update is called once per frame
	void Update () 
	{
		if(StaticVariables.CarLevel)
		{
			if(!StaticVariables.carStop)
			{
				target = GameObject.FindWithTag("CarTarget").transform;
			}
			else
			{
				target = GameObject.FindWithTag("Robber").transform;
			}

		}
		else if(StaticVariables.RescueLevel)
		{
			target = GameObject.FindWithTag("RescuePoint").transform;
		}
		else if(!StaticVariables.ParkingReached)
		{
			target = GameObject.FindWithTag("ReachPoint").transform;
		}

		if(StaticVariables.PersonCarControls)
		{
			this.gameObject.GetComponent<MeshRenderer>().enabled=true;
		}
		else
		{
			this.gameObject.GetComponent<MeshRenderer>().enabled=false;
		}

		// Using the arrow's own height keeps the turn to the vertical axis.
		gameObject.transform.LookAt
				(new Vector3(target.position.x, gameObject.transform.position.y, target.position.z));
	}
}
