using UnityEngine;

public class lookAtHealth : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Faces the object tagged "Player" every frame, so one must exist in the scene.
		transform.LookAt (GameObject.FindWithTag ("Player").transform.position);
	}
}
