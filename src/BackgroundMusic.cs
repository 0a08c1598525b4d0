/*
 * Keeps one music AudioSource alive across scenes: the first instance to wake persists, and later
 * copies destroy their GameObject. setMusic reads a saved PlayerPrefs flag and pauses when it is
 * 1, otherwise plays.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour {
	int stateSound,stateMusic;
	AudioSource _as;

	private static BackgroundMusic mInstance;
	public static BackgroundMusic Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType<BackgroundMusic>();
			}
			return mInstance;
		}
	}
	void Awake()
	{
		if(mInstance)
		{
			Destroy(gameObject);
		}
		else
		{
			mInstance = this;
			DontDestroyOnLoad(gameObject);
		}
		_as= this.gameObject.GetComponent<AudioSource> ();
	}
	void Start () {
	}
	public void setMusic(){
		stateMusic = PlayerPrefs.GetInt (GameContext.stateMusic);
		if (stateMusic == 1) {   
			_as.Pause();
			
		} else {
			_as.Play();
		}
		
	}
	public void MuteMusic(){
		_as.Pause ();
	}
	
	public void PlayMusic(){
		_as.Play ();
	}
	// Update is called once per frame
	void Update () {
	
	}
}
