using UnityEngine;

/// <summary>
/// Holds a Person reference and has no behaviour of its own.
/// </summary>
public class HomoveTest1 : MonoBehaviour {

	public GameObject Person;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
		
	}
