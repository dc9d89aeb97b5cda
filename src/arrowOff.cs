using UnityEngine;

public class arrowOff : MonoBehaviour {
	public bool check;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Deactivates itself on any level other than 6, and Update no longer runs after that.
		if(StaticVariables.LevelCount != 6)
		{
			gameObject.SetActive(false);
		}
	}
}
