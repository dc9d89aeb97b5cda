/*
 * Shows the door button while a CarPlayer-tagged object stays in contact and hides it when contact
 * ends. Entering a BankDoor trigger sets the global firing flag.
 */
using UnityEngine;

public class ColliderManager : MonoBehaviour 
{
	public GameObject DoorBtn;
	bool oneTime=false;

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}

	void OnCollisionStay(Collision collisionInfo) 
	{
		if(collisionInfo.gameObject.tag=="CarPlayer")
		{
			DoorBtn.SetActive(true);
		}
	}

	void OnCollisionExit(Collision collisionInfo)
	{
		if(collisionInfo.gameObject.tag=="CarPlayer")
		{
			DoorBtn.SetActive(false);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag=="BankDoor")
		{
			StaticVariables.isFiring=true;
		}
	}
}
