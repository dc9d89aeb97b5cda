/*
 * Reacts to collisions of the player's vehicle according to the struck object's tag and the
 * current StaticVariables.LevelCount. Car tags (car, car2 and MoveCar outside level 10, PersionCar
 * in level 10) wreck the struck car: its wheels are detached as loose rigidbodies, its body is
 * launched upward and its NavMeshAgent is stopped. Outside level 10, CarControls and
 * VehicleControl are also switched off, the Pivots pair is swapped and time is slowed, and the
 * wait coroutine later restores them. A fast hit on a Head-tagged character launches it and later
 * hides it. Objective hits add to StaticVariables.LevelCompCount.
 */
using UnityEngine;
using System.Collections;

public class HitOtherCar : MonoBehaviour {

	public Transform PivotPos;
	public GameObject[] Pivots;
	public GameObject[] Wheels;
	bool check;
	/// <summary>
	/// Set by the first fast Head hit and never cleared; after that, OnCollisionStay and
	/// OnCollisionExit ignore every character.
	/// </summary>
	bool CharcterCheck;
	public GameObject FireParticals;
	public GameObject FireParticals2;
	public GameObject BloodParticals;
	Collision Other;
	public GameObject CarControls;
	public GameObject BodyRigid;
	public GameObject BodyRigid2;
	// Use this for initialization
	void Start () {
	 
	CharcterCheck = false;	
	}
	// Update is called once per frame
	void Update () {
	 
		
	}
	void OnCollisionEnter(Collision Col){
		if(StaticVariables.LevelCount == 10 && Col.gameObject.tag == "PersionCar")
		{
			StaticVariables.LevelCompCount += 1;
			// Struck cars need their children in this order: child 0 is hidden, child 1 is shown
			// here, and child 2 holds the wheels.
			Col.gameObject.transform.GetChild(1).gameObject.SetActive(true);
			GameObject wheelParent = Col.collider.gameObject.transform.GetChild(2).gameObject;
			// Counts down because SetParent(null) removes each wheel from wheelParent; counting up
			// would shift the remaining indices and skip every other wheel.
			for(int i = wheelParent.transform.childCount - 1 ; i >= 0 ; i--)
			{
				wheelParent.transform.GetChild(i).gameObject.AddComponent<Rigidbody>().AddForce(transform.up * 10000);
				wheelParent.transform.GetChild(i).gameObject.GetComponent<Rigidbody>().mass = 10;
				wheelParent.transform.GetChild(i).transform.gameObject.AddComponent<BoxCollider>();
				wheelParent.transform.GetChild(i).transform.SetParent(null);
			}

			Col.gameObject.GetComponent<Rigidbody>().isKinematic = false;
			// GetComponentInParent starts at the hit collider's own object and walks upward, so a
			// collider on a child part still finds the car's body.
			Rigidbody struckBody  = Col.collider.gameObject.transform.GetComponentInParent<Rigidbody>();
			struckBody.mass = 200;
			struckBody.AddForce(transform.up * 100000);

			Col.gameObject.transform.GetChild(0).gameObject.SetActive(false);
			Col.gameObject.GetComponent<NavMeshAgent>().speed = 0;
			Col.gameObject.GetComponent<NavMeshAgent>().acceleration = 0;
			Col.gameObject.GetComponent<NavMeshAgent>().enabled = false;
		}
		if(Col.gameObject.tag == "Poll")
		{
			// Turning off isKinematic hands the pole to physics, so the impact can knock it over.
			Col.gameObject.GetComponent<Rigidbody>().isKinematic = false;
		}
		if(StaticVariables.LevelCount != 10)
		{
	 if(Col.gameObject.tag == "car")
		{
		gameObject.GetComponent<VehicleControl>().enabled = false;
		// Making the player's body kinematic holds the car still until wait clears the flag.
		gameObject.GetComponent<Rigidbody>().isKinematic = true;
		Pivots[0].SetActive(false);
		Pivots[1].SetActive(true);
		 if(StaticVariables.LevelCount == 3)
		 {
		 	StaticVariables.LevelCompCount += 1;
		 }
		// Untagging stops a repeat contact with the same car from rerunning this branch.
		Col.gameObject.tag = "Untagged";
		FireParticals.SetActive(true);
		Col.collider.gameObject.transform.GetComponentInParent<NavMeshAgent>().enabled = false;
		
		GameObject wheelParent = Col.collider.gameObject.transform.GetChild(2).gameObject;
		for(int i = wheelParent.transform.childCount - 1 ; i >= 0 ; i--)
		{
			wheelParent.transform.GetChild(i).gameObject.AddComponent<Rigidbody>().AddForce(transform.up * 10000);
			wheelParent.transform.GetChild(i).gameObject.GetComponent<Rigidbody>().mass = 10;
			wheelParent.transform.GetChild(i).transform.gameObject.AddComponent<BoxCollider>();
			// Each wheel reached in these branches must carry a WheelRotationScript for this line
			// to run.
			wheelParent.transform.GetChild(i).GetComponent<WheelRotationScript>().enabled = false;
			wheelParent.transform.GetChild(i).transform.SetParent(null);
		}
		Col.gameObject.GetComponent<Rigidbody>().isKinematic = false;
		// WaitForSeconds in wait runs on scaled time: at 0.3 its first 1.5 s wait takes 5 real
		// seconds and its later 3 s wait takes another 10.
		Time.timeScale = 0.3f;
		StartCoroutine(wait(Col));
		Rigidbody struckBody  = Col.collider.gameObject.transform.GetComponentInParent<Rigidbody>();
		struckBody.mass = 200;
		struckBody.AddForce(transform.up * 100000);

		Col.gameObject.transform.GetChild(0).gameObject.SetActive(false);
		Col.gameObject.GetComponent<NavMeshAgent>().speed = 0;
		Col.gameObject.GetComponent<NavMeshAgent>().acceleration = 0;
		Col.gameObject.GetComponent<NavMeshAgent>().enabled = false;
		Other = Col;
		CarControls.SetActive(false);
		StartCoroutine(wait(Col));
		Col.gameObject.tag = "Untagged";
		}
		
		
		if(Col.gameObject.tag == "MoveCar"){
		
		Col.gameObject.tag = "Untagged";
		gameObject.GetComponent<VehicleControl>().enabled = false;
		
		gameObject.GetComponent<Rigidbody>().isKinematic = true;
		Pivots[0].SetActive(false);
		Pivots[1].SetActive(true);
		Col.collider.gameObject.transform.GetComponentInParent<NavMeshAgent>().enabled = false;
		
		GameObject wheelParent = Col.collider.gameObject.transform.GetChild(2).gameObject;
		for(int i = wheelParent.transform.childCount - 1 ; i >= 0 ; i--)
		{
			wheelParent.transform.GetChild(i).gameObject.AddComponent<Rigidbody>().AddForce(transform.up * 10000);
			wheelParent.transform.GetChild(i).gameObject.GetComponent<Rigidbody>().mass = 10;
			wheelParent.transform.GetChild(i).transform.gameObject.AddComponent<BoxCollider>();
			wheelParent.transform.GetChild(i).GetComponent<WheelRotationScript>().enabled = false;
			wheelParent.transform.GetChild(i).transform.SetParent(null);
		}
		Col.gameObject.GetComponent<Rigidbody>().isKinematic = false;
		// MoveCar hits slow time further: at 0.1 the 1.5 s wait lasts 15 real seconds before wait
		// restores control and raises the scale to 0.3.
		Time.timeScale = 0.1f;
		StartCoroutine(wait(Col));
		Rigidbody struckBody  = Col.collider.gameObject.transform.GetComponentInParent<Rigidbody>();
		struckBody.mass = 200;
		struckBody.AddForce(transform.up * 100000);

		Col.gameObject.transform.GetChild(0).gameObject.SetActive(false);
		Col.gameObject.GetComponent<NavMeshAgent>().speed = 0;
		Col.gameObject.GetComponent<NavMeshAgent>().acceleration = 0;
		Col.gameObject.GetComponent<NavMeshAgent>().enabled = false;
		Other = Col;
		CarControls.SetActive(false);
		StartCoroutine(wait(Col));

		// Level 8 adds MoveCar hits to LevelCompCount, as level 3 does for car and car2 hits.
		if(StaticVariables.LevelCount == 8)
		 {
		 	StaticVariables.LevelCompCount += 1;
		 }
		}
		
		if(Col.gameObject.tag == "car2")
		{
		Col.gameObject.tag = "Untagged";
		// Unlike the car and MoveCar branches, this one leaves the player's rigidbody
		// non-kinematic, so physics keeps moving the player car while control is off.
		gameObject.GetComponent<VehicleControl>().enabled = false;
		Pivots[0].SetActive(false);
		Pivots[1].SetActive(true);
		if(StaticVariables.LevelCount == 3)
		{
		 	StaticVariables.LevelCompCount += 1;
		}
		FireParticals.SetActive(true);
		Col.collider.gameObject.transform.GetComponentInParent<NavMeshAgent>().enabled = false;
		 
		GameObject wheelParent = Col.collider.gameObject.transform.GetChild(2).gameObject;
		for(int i = wheelParent.transform.childCount - 1 ; i >= 0 ; i--)
		{
			wheelParent.transform.GetChild(i).gameObject.AddComponent<Rigidbody>().AddForce(transform.up * 10000);
			wheelParent.transform.GetChild(i).gameObject.GetComponent<Rigidbody>().mass = 10;
			wheelParent.transform.GetChild(i).transform.gameObject.AddComponent<BoxCollider>();
			wheelParent.transform.GetChild(i).GetComponent<WheelRotationScript>().enabled = false;
			wheelParent.transform.GetChild(i).transform.SetParent(null);
		}
		Col.gameObject.GetComponent<Rigidbody>().isKinematic = false;
		Time.timeScale = 0.3f;
		StartCoroutine(wait(Col));
		Rigidbody struckBody  = Col.collider.gameObject.transform.GetComponentInParent<Rigidbody>();
		struckBody.mass = 200;
		struckBody.AddForce(transform.up * 100000);

		Col.gameObject.transform.GetChild(0).gameObject.SetActive(false);
		Col.gameObject.GetComponent<NavMeshAgent>().speed = 0;
		Col.gameObject.GetComponent<NavMeshAgent>().acceleration = 0;
		Col.gameObject.GetComponent<NavMeshAgent>().enabled = false;
		Other = Col;
		CarControls.SetActive(false);
		StartCoroutine(wait(Col));
		}
		}
		
		

		// Only a hit with accel above 0.3 launches the character; contact at accel exactly 0 is
		// handled by the stay and exit handlers, and values in between do neither.
		if(Col.gameObject.tag == "Head" && gameObject.GetComponent<VehicleControl>().accel > 0.3f)
		{
			Rigidbody struckBody  = Col.collider.gameObject.transform.GetComponentInParent<Rigidbody>();
			struckBody.mass = 200;
			struckBody.AddForce(transform.up * 100000);
			CharcterCheck = true;
			Instantiate(BloodParticals,Col.transform.position,Col.transform.rotation);
			Col.gameObject.GetComponent<NavMeshAgent>().enabled = false;
			Col.gameObject.GetComponent<Rigidbody>().isKinematic = false; 
			Col.gameObject.animation.Play("Idle_Combat_Neck");
			// The character is deactivated 3 scaled seconds later; retagging blocks a second
			// launch in the meantime.
			StartCoroutine(CharcaterDisappear(Col));
			Col.gameObject.tag = "Untagged";
		}
		
	}
	
	
	void OnCollisionStay(Collision Col)
	{
		// While a stopped car touches a character, the character's agent stays off and it plays
		// the combat idle; OnCollisionExit turns the agent back on and plays Walk under the same
		// conditions.
		if(Col.gameObject.tag == "Head" && gameObject.GetComponent<VehicleControl>().accel == 0 && CharcterCheck == false)
		{
		Col.gameObject.GetComponent<NavMeshAgent>().enabled = false;
		Col.gameObject.animation.Play("Idle_Combat_Neck");
		}
	}
	
		void OnCollisionExit(Collision Col)
		{
			if(Col.gameObject.tag =="Head" && gameObject.GetComponent<VehicleControl>().accel == 0 && CharcterCheck == false)
			{
				Col.gameObject.GetComponent<NavMeshAgent>().enabled = true;
				Col.gameObject.animation.Play("Walk");
			}
		}
		
		IEnumerator CharcaterDisappear(Collision other)
		{
			yield return new WaitForSeconds(3);
			other.gameObject.SetActive(false);
			
			}
		
		IEnumerator wait(Collision other)
		{
			// After 1.5 scaled seconds, driving returns with accel zeroed, the player body is
			// freed and time is set to 0.3; 3 scaled seconds later the pivots swap back, time
			// returns to 1 and CarControls reappear.
			yield return new WaitForSeconds(1.5f);
			
			gameObject.GetComponent<VehicleControl>().enabled = true;
			gameObject.GetComponent<VehicleControl>().accel = 0;
			gameObject.GetComponent<Rigidbody>().isKinematic = false;
			Time.timeScale = 0.3f;
			yield return new WaitForSeconds(3);
			Pivots[0].SetActive(true);
			Pivots[1].SetActive(false);
			Time.timeScale = 1f;
			CarControls.SetActive(true);
		}

}
