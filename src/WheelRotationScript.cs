using UnityEngine;

public class WheelRotationScript : MonoBehaviour {
	public bool check;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns 5 degrees per frame, so the spin rate follows the frame rate.
		transform.Rotate(new Vector3(5, 0, 0));
	}
}
