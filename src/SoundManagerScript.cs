/*
 * Starts the AudioSource's music and reads the music and sound-effect settings from PlayerPrefs
 * once at start; each Play method then fires a one-shot clip only if effects are on.
 */
using UnityEngine;

public class SoundManagerScript : MonoBehaviour {
	
	bool isSound = true;
	bool isMusic = true;
	public AudioClip SniperGunSound;
	public AudioClip ReloadSound;
	public AudioClip SoldierGunSound;
	// Use this for initialization
	void Start () 
	{	
		audio.Play();
		// GetInt gives 0 for a missing key, so music stays off unless the setting was saved as 1.
		if(PlayerPrefs.GetInt(Constants.GAME_MUSIC) == 1)
		{
			audio.Play();
			isMusic = true;
		}
		else
		{
			isMusic = false;
			audio.Stop();
		}
		
		if(PlayerPrefs.GetInt(Constants.GAME_SOUNDS) == 1)
		{
			isSound = true;
		}
		else
		{
			isSound = false;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void Play_SniperGun_Sound()
	{
		if(isSound)
		{
			audio.PlayOneShot(SniperGunSound);
		}
	}
	
	void Play_Reload_Sound()
	{
		if(isSound)
		{
			audio.PlayOneShot(ReloadSound);
		}
	}

	public void PlaySoldierGunSound()
	{
		if(isSound)
		{
			audio.PlayOneShot(SoldierGunSound);
		}
	}
}
