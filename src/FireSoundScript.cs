using UnityEngine;

public class FireSoundScript : MonoBehaviour {

	public AudioSource Sound;
	public AudioClip FireSound;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void EnemySound () {
		// PlayOneShot lets overlapping shots play without cutting off earlier ones.
		audio.PlayOneShot(FireSound);
	}
}
