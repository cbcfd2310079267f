using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Cette classe lit la musique au démarage de l"application s'il y a lieu
/// </summary>

public class SplashAudioPlayer : MonoBehaviour {
	void Start () {
		SoundOnStart();
		AudioSource audio = GetComponent<AudioSource>();
		audio.Play();
	}
	
	/// <summary>
	/// A stored volume of 0 or higher, including the default when nothing is saved, leaves the
	/// mixer as it is.
	/// </summary>
	void SoundOnStart() {
		AudioMixer mixer = Resources.Load("Audio/MainMixer") as AudioMixer;
		float volume = PlayerPrefs.GetFloat("Volume");
		if (volume < 0f) {
			GameObject go = GameObject.Find("SoundOn_Btn");
			// Mixer volume is in decibels, so negative values mean a lowered or muted volume.
			mixer.SetFloat("Volume", volume);       
		}
	}
}
