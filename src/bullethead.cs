using UnityEngine;

/// <summary>
/// This class has no behaviour; attaching it only adds a component of this type.
/// </summary>
public class bullethead : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
