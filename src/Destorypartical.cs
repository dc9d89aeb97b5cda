using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Destorypartical : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(wait());
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    IEnumerator wait()
    {
        yield return new WaitForSeconds(2.0f);
        // This removes the whole GameObject 2 s of scaled time after it starts.
        Destroy(this.gameObject);
    }
}
