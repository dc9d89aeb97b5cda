using UnityEngine;

public class PlayerArrowOff : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Checked every frame, so the arrow hides once LevelCount becomes 9, even after Start.
		if ( StaticVariables.LevelCount == 9) {
			gameObject.SetActive( false );

		}
	}
}
