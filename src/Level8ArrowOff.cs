using UnityEngine;

public class Level8ArrowOff : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	 // The arrow exists only for level 8; on any other level it switches itself off, checking
	 // every frame.
	 if(StaticVariables.LevelCount != 8)
		{
			gameObject.SetActive(false);
		}
	}
}
