using UnityEngine;

public class SoundGameManager : MonoBehaviour {

	AudioSource _as;

	private static SoundGameManager mInstance;

	public static SoundGameManager Instance {
		get {
			if (mInstance == null)
				mInstance = FindObjectOfType<SoundGameManager>();
			return mInstance;
		}
	}

	void Awake () {
		_as = GetComponent<AudioSource> ();
	}

	public void PlaySound(AudioClip clip) {
		_as.PlayOneShot (clip);
	}
}
