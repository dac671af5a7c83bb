/*
 * Keeps one sound player that persists across scenes, starts muted unless GameManager.isFxOn, and
 * plays fxClips by index on a single AudioSource.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
	public static AudioManager instance;
	public AudioSource myAudioSource;

	//effects list
	public AudioClip[] fxClips;

	void Awake(){
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		} else if (this != instance) {
			Destroy(this.gameObject);
		}

	}

	void Start(){
		if (GameManager.isFxOn)
			myAudioSource.mute = false;
		else
			myAudioSource.mute = true;
	}
	public void PlayClip(){
		myAudioSource.Play ();
	}

	public void PlaySpiderCrush(int num){
		// A num outside fxClips throws.
		myAudioSource.clip = fxClips [num];
		PlayClip ();
	}

	public void ChangeMute(bool value){
		myAudioSource.mute = value;
	}
}
