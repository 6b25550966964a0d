/*
 * Plays the AudioSource StartTime seconds after each enable; disabling cancels a play still
 * pending.
 */
using UnityEngine;

public class audioTimer : MonoBehaviour {
	
	public float StartTime;
	
	public AudioSource AudioFile;
	
	void OnEnable () {

		Invoke("DelayPlay", StartTime);
	}

	void DelayPlay () {

		AudioFile.Play();
	}

	void OnDisable () {

		if(IsInvoking("DelayPlay")) {

			CancelInvoke();
		}
	}

}
