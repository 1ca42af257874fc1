/*
 * Runs the play-scene HUD. speedUI, from 0 to 500, rises 1.5 per frame while touching and drops 3
 * otherwise; it feeds a clock gauge, five banded speed bars and the per-frame score. It steps
 * through a first-run tutorial recorded in PlayerPrefs "iTutorial". showGameOver shows the
 * results, banks the run's coins and records the high score. The buttons restore the game's
 * running speed of timeScale 6.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	//UI External
	public GameObject GameOver;
	public GameObject Pause;
	public GameObject Tutorial;
	public GameObject PlayUI;
	private float speedUI;
	private GameObject objSpeedBar1;
	private GameObject objSpeedBar2;
	private GameObject objSpeedBar3;
	private GameObject objSpeedBar4;
	private GameObject objSpeedBar5;
	private int score;
	private int iShowTut2;
	private int iShowTut3;
	private bool isTutorial = true;
	private GameObject objSpeedClock;
	private GameObject objPointer;
	private GameObject objSpeedCount;

	private bool bScore = true;

	
	/// <summary>
	/// Tracks which camera view changeCamera last picked.
	/// </summary>
	private bool isView;

	// Use this for initialization
	void Start () {

			objSpeedBar1 = GameObject.Find ("SpeedBarBg").transform.FindChild ("SpeedBar1").gameObject;
			objSpeedBar2 = GameObject.Find ("SpeedBarBg").transform.FindChild ("SpeedBar2").gameObject;
			objSpeedBar3 = GameObject.Find ("SpeedBarBg").transform.FindChild ("SpeedBar3").gameObject;
			objSpeedBar4 = GameObject.Find ("SpeedBarBg").transform.FindChild ("SpeedBar4").gameObject;
			objSpeedBar5 = GameObject.Find ("SpeedBarBg").transform.FindChild ("SpeedBar5").gameObject;

			objSpeedClock = GameObject.Find ("clock");

			objPointer = GameObject.Find ("Pointer");
			objSpeedCount = GameObject.Find ("SpeedCount");

		//tutorial value
		if(PlayerPrefs.GetInt ("iTutorial",0) == 0) {
				isTutorial = true;
		} else {
				isTutorial = false;
		}


		if(isTutorial) {
				Tutorial.SetActive(true);
				iShowTut3 = 0 ;
				iShowTut2 = 0 ;
		} else {
				Tutorial.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {

		
		
		float valueMove = Input.GetAxis("Vertical");
		valueMove = Input.touchCount;

		if(valueMove != 0) {
				// At the 500 ceiling the increase is skipped, and increaseSpeedUI is not called on
				// that frame, so the gauge holds still.
				if(speedUI + 1.5f < 500) {
						speedUI += 1.5f;
						increaseSpeedUI(true);
				}
				
		} else {
				if(speedUI - 3 > 0) {
						speedUI -= 3;
				}
				 
				increaseSpeedUI(false);
				
				
		}

		//tutorial
		if(isTutorial && speedUI > 120 && speedUI < 400 && iShowTut2 == 0) {
				iShowTut2 = 1;
				Tutorial.transform.FindChild("Tut2").gameObject.SetActive(true);
		} else if (this.isTutorial && this.speedUI > 400f) {
				this.iShowTut2 = 2;
				this.Tutorial.transform.FindChild ("Tut2").gameObject.SetActive (false);
		}
		if (this.isTutorial && this.iShowTut2 == 2 && this.iShowTut3 == 0) {
			this.iShowTut3 = 1;
			this.Tutorial.transform.FindChild ("Tut3").gameObject.SetActive (true);
			UnityEngine.Object.Destroy (this.Tutorial.transform.FindChild ("Tut3").gameObject, 4f);
		}
		// FindChild returns null once Tut3 is destroyed. The tutorial is then marked done, time is
		// frozen and scoring stops until StartFromTutorial.
		if (this.isTutorial && this.iShowTut3 == 1 && this.Tutorial.transform.FindChild ("Tut3") == null) {
			this.iShowTut3 = 2;
			this.Tutorial.transform.FindChild ("TutEnd").gameObject.SetActive (true);
			PlayerPrefs.SetInt ("iTutorial", 1);
			this.Tutorial.transform.FindChild ("Tut1").gameObject.SetActive (false);
			Time.timeScale = 0f;
			this.bScore = false;
		}

		//score increase
		if(bScore) {
			increaseScores();
		}
	}

	public void StartFromTutorial() {
			Tutorial.SetActive(false);
			bScore = true;
			Time.timeScale = 6;
	}


	void increaseSpeedUI(bool isTouch) {

			if(isTouch) {
					// While touching, the fill grows by 0.03 and falls back 0.05 when it would
					// pass 1, so it jitters near full. When released it falls by 0.05 toward 0.48,
					// then bounces up 0.03.
					if(objSpeedClock.transform.GetComponent<Image>().fillAmount + 0.03f <= 1) {
							objSpeedClock.transform.GetComponent<Image>().fillAmount += 0.03f;
					} else {
							objSpeedClock.transform.GetComponent<Image>().fillAmount -= 0.05f;
					}
					
			} else {
					// All three branches below overwrite this text in the same call.
					objSpeedCount.transform.GetComponent<Text>().text = "40" ;
					if(objSpeedClock.transform.GetComponent<Image>().fillAmount - 0.05f > 0.48f) {
							objSpeedClock.transform.GetComponent<Image>().fillAmount -= 0.05f;
					} else {
							objSpeedClock.transform.GetComponent<Image>().fillAmount += 0.03f;
					}
					
			}
			// Needle angle: a fill of 0.5 gives 0°, and a full gauge gives -90°.
			objPointer.transform.localEulerAngles = new Vector3 (0,0,-(objSpeedClock.transform.GetComponent<Image>().fillAmount - 0.5f)*180);

			//increase speed count
			if(objSpeedClock.transform.GetComponent<Image>().fillAmount*100+10 > 100) {
					objSpeedCount.transform.GetComponent<Text>().text = "350";
			} else if(objSpeedClock.transform.GetComponent<Image>().fillAmount*100+10 < 50) {
					objSpeedCount.transform.GetComponent<Text>().text = "80";
			} else {
					objSpeedCount.transform.GetComponent<Text>().text = ((int)(objSpeedClock.transform.GetComponent<Image>().fillAmount*350-10)).ToString();
			}


			// Each 100-unit band shows one bar, filled by position within the band. For example,
			// speedUI 250 shows bar 3 at fill 0.5.
			if(speedUI >= 400) {

					objSpeedBar1.SetActive (false);
					objSpeedBar2.SetActive (false);
					objSpeedBar3.SetActive (false);
					objSpeedBar4.SetActive (false);
					objSpeedBar5.SetActive (true);
					
					objSpeedBar5.transform.GetComponent<Image> ().fillAmount = 1-((500- speedUI)/100);

			} else if(speedUI >= 300) {

					objSpeedBar1.SetActive (false);
					objSpeedBar2.SetActive (false);
					objSpeedBar3.SetActive (false);
					objSpeedBar4.SetActive (true);
					objSpeedBar5.SetActive (false);
					
					objSpeedBar4.transform.GetComponent<Image> ().fillAmount = 1-((400- speedUI)/100);
					
			} else if(speedUI >= 200) {
					
					objSpeedBar1.SetActive (false);
					objSpeedBar2.SetActive (false);
					objSpeedBar3.SetActive (true);
					objSpeedBar4.SetActive (false);
					objSpeedBar5.SetActive (false);
					
					objSpeedBar3.transform.GetComponent<Image> ().fillAmount = 1-((300- speedUI)/100);
					
			} else if(speedUI >= 100) {
					
					objSpeedBar1.SetActive (false);
					objSpeedBar2.SetActive (true);
					objSpeedBar3.SetActive (false);
					objSpeedBar4.SetActive (false);
					objSpeedBar5.SetActive (false);
					
					objSpeedBar2.transform.GetComponent<Image> ().fillAmount = 1-((200- speedUI)/100);
					
			} else {
					
					objSpeedBar1.SetActive (true);
					objSpeedBar2.SetActive (false);
					objSpeedBar3.SetActive (false);
					objSpeedBar4.SetActive (false);
					objSpeedBar5.SetActive (false);
					
					objSpeedBar1.transform.GetComponent<Image> ().fillAmount = 1-((100- speedUI)/100);
					
			}



	}

	void increaseScores () {
			// Adds floor(speedUI/100)+1 per frame, from 1 up to 5.
			score += ((int)(speedUI/100) + 1);
			if(GameObject.Find("Scores") != null) {
					GameObject.Find("Scores").transform.FindChild("Text").transform.GetComponent<Text>().text = score.ToString(); 
			}
		

	}

	public int getScore() {
			return score;
	}
	
	public IEnumerator showGameOver(float time) {
			// WaitForSeconds counts scaled time, so at timeScale 6 this wait takes less real time.
			yield return new WaitForSeconds(time);

			PlayUI.SetActive(false);

			Tutorial.SetActive(false);

			GameOver.transform.FindChild("GameOverBg").FindChild("txtScores").GetComponent<Text>().text = score.ToString();



					
			// This run's coins are added to the stored total and saved. The high score is raised
			// only when beaten.
			DataManager.coins += GameManager.coins;
			DataManager.save();

			
			if(score > PlayerPrefs.GetInt("HighScores",0)) {
					PlayerPrefs.SetInt("HighScores",score);
			}
			
			GameOver.transform.FindChild("GameOverBg").FindChild("txtHighScores").GetComponent<Text>().text = PlayerPrefs.GetInt("HighScores",0).ToString();
			GameOver.SetActive(true);
			
			yield return new WaitForSeconds(3);
			// The interstitial is requested only when a "GameServices" object exists in the scene.
			if(GameObject.Find("GameServices") != null) {
					GameObject.Find("GameServices").transform.GetComponent<AdmobService>().ShowInterstitial();
			}
	}
	


	//clickpause
	public void btnRetry () {
					Time.timeScale = 6;
					// Synchronous reload of the play scene, unlike btnReset, which loads it
					// asynchronously.
					Application.LoadLevel("PlayScene");

	}

	public void btnPause () {
			// Freezing time stops movement and scoring, and the camera's music is paused along
			// with it.
			Time.timeScale = 0f;
			PlayUI.SetActive(false);
			Pause.SetActive(true);
			
			if(Camera.main.transform.GetComponent<AudioSource>().isPlaying) {
					Camera.main.transform.GetComponent<AudioSource>().Pause();
			}

	}


	public void btnResume () {

		Time.timeScale = 6;
		PlayUI.SetActive(true);
		Pause.SetActive(false);
		Camera.main.transform.GetComponent<AudioSource>().UnPause();

	}

	public void btnMenu () {
			Time.timeScale = 6;
			Application.LoadLevelAsync("MainMenu");

	}

	public void btnReset () {
					Time.timeScale = 6;
					Application.LoadLevelAsync("PlayScene");

	}

	public void changeCamera () {
			// Flips between the alternate camera view and the normal view on each call.
			isView = !isView;
			if(isView) {
					Camera.main.transform.GetComponent<CameraFollow>().changeCameraView();
			} else {
					Camera.main.transform.GetComponent<CameraFollow>().changeToNormal();
			}

	}


}
