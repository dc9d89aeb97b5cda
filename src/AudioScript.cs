using UnityEngine;

/// <summary>
/// Menu audio on the "Main Camera": looped music and the button click, both silent while sounds
/// are off.
/// </summary>
public class AudioScript : MonoBehaviour {

	public AudioClip MenuMusic;
	public AudioClip[] Music;
	public AudioClip ButtonClick;

	/// <summary>
	/// A negative index plays the menu music.
	/// </summary>
	public void playMusic(int index)
	{
		if (!StaticVariables.soundsEnabled)
		{
			return;
		}
		audio.clip = index < 0 ? MenuMusic : Music[index];
		audio.loop = true;
		audio.Play();
	}

	public void playButtonClickSound()
	{
		if (StaticVariables.soundsEnabled)
		{
			audio.PlayOneShot(ButtonClick);
		}
	}
}
