/*
 * Plays music and engine sound through the main camera's AudioSource, and stays silent whenever
 * the PlayerPrefs value "haveSound" is nonzero. In "MainMenu" it pauses or resumes the music every
 * frame to follow that setting. In "PlayScene" it keeps looping the engine clip until deathSound
 * or PlayerController sets isDead.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

	public AudioClip motoRun;
	public AudioClip death;

	
	/// <summary>
	/// Shared across scenes because it is static, which is why Start clears it. While it is true,
	/// Update stops rewinding the clip, so the death clip plays to its end.
	/// </summary>
	public static bool isDead = false;

	// Use this for initialization
	void Start () {
		isDead = false;
		if (PlayerPrefs.GetInt ("haveSound", 0) == 0) {
			if (Application.loadedLevelName == "MainMenu") {
				Camera.main.transform.GetComponent<AudioSource> ().Play ();
			} else {
				Camera.main.transform.GetComponent<AudioSource> ().clip = motoRun;
				Camera.main.transform.GetComponent<AudioSource> ().Play ();
			}
		}
	}

	//effectbutton
	void PlaySoundEffect () {
		// play sound button
		this.transform.GetComponent<AudioSource>().Stop();
		this.transform.GetComponent<AudioSource>().Play();
	}

	// Update is called once per frame
	void Update () {
		if (Application.loadedLevelName == "MainMenu") {
				if (PlayerPrefs.GetInt ("haveSound", 0) == 0) {
					if (Camera.main.transform.GetComponent<AudioSource> ().isPlaying) {
						Camera.main.transform.GetComponent<AudioSource> ().UnPause ();
					} else {
						Camera.main.transform.GetComponent<AudioSource> ().Play ();
					}
				} else {
					if (Camera.main.transform.GetComponent<AudioSource> ().isPlaying) {
						Camera.main.transform.GetComponent<AudioSource> ().Pause ();
					}
				}
		} else if(Application.loadedLevelName == "PlayScene"){ 
				if (MusicManager.isDead) {
						return;
				}
				// Manual loop: once playback passes 13.5 s it restarts from 1 s, so the first
				// second of the clip is heard only once per scene.
				if (Camera.main.transform.GetComponent<AudioSource> ().time > 13.5f) {
			
						Camera.main.transform.GetComponent<AudioSource> ().Stop ();
						Camera.main.transform.GetComponent<AudioSource> ().time = 1;
						Camera.main.transform.GetComponent<AudioSource> ().Play ();
				}
		}

	}

	public void runSpeedSound () {
			if (PlayerPrefs.GetInt ("haveSound", 0) == 0) {
					Camera.main.transform.GetComponent<AudioSource> ().Stop ();
					Camera.main.transform.GetComponent<AudioSource> ().Play ();
			}

	}

	
	public void deathSound () {
			MusicManager.isDead = true;
			// Looping is switched off before the clip is swapped, so the death clip plays once;
			// this also happens when sound is off.
			Camera.main.transform.GetComponent<AudioSource> ().loop = false;
			if (PlayerPrefs.GetInt ("haveSound", 0) == 0) {
					Camera.main.transform.GetComponent<AudioSource> ().clip = death;
					Camera.main.transform.GetComponent<AudioSource> ().Play ();
			}
	}
	

}
