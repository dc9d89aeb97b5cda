using UnityEngine;

public class CharacterMoveTowordCar : MonoBehaviour {
	public GameObject car;
	public bool Check;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Check){
			// The character moves 2 units per second. It steps before turning, so each step uses
			// the previous frame's facing.
			transform.Translate(Vector3.forward * Time.deltaTime*2);
			transform.LookAt(car.transform);
		}
	}
}
