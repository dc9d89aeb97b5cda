/*
 * Turns this object each frame to face one entry of CarPostion, chosen by
 * StaticVariables.LevelCount and, on level 1, by StaticVariables.Check.
 */
using UnityEngine;
using UnityEngine.UI;
public class ArrowLook : MonoBehaviour {
 public Transform[] CarPostion;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// On level 1, Check picks index 0 when true and index 1 when false. Levels with no branch
		// leave the rotation as it was.
		if (StaticVariables.LevelCount == 1 && StaticVariables.Check)
		{
			transform.LookAt(CarPostion[0]);
		}
		if (StaticVariables.LevelCount == 1 && !StaticVariables.Check)
		{
			transform.LookAt(CarPostion[1]);
		}
		if (StaticVariables.LevelCount == 2)
		{
			transform.LookAt(CarPostion[2]);
		}
		if (StaticVariables.LevelCount == 3)
		{
			transform.LookAt(CarPostion[3]);
		}
		// Level 4 needs CarPostion to hold at least five entries.
		if (StaticVariables.LevelCount == 4)
		{
			transform.LookAt(CarPostion[4]);
		}
        if (StaticVariables.LevelCount == 9)
        {
            transform.LookAt(CarPostion[0]);
        }
        // On level 10 the second LookAt replaces the first, so the object ends facing
        // CarPostion[1].
        if (StaticVariables.LevelCount == 10)
        {
            transform.LookAt(CarPostion[0]);
            transform.LookAt(CarPostion[1]);
        }
		
	}
}
