using UnityEngine;

public class CarColliderManager : MonoBehaviour 
{
	public GameObject ParkingPoint;
	public GameObject Controls;
	public GameObject DoorCollider;
	public GameObject [] insideBankRobbers;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag=="ParkingPoint")
		{
			StaticVariables.ParkingReached=true;
			// LevelCount counts from 1, so robber groups are indexed LevelCount-1. The array needs
			// one entry per level.
			insideBankRobbers[StaticVariables.LevelCount-1].SetActive(true);
			DoorCollider.SetActive(true);
			ParkingPoint.SetActive(false);
			Controls.SetActive(false);
			// Making the body kinematic keeps physics from moving the parked car.
			gameObject.GetComponent<Rigidbody>().isKinematic=true;

		}
	}

}
