/*
 * xUnit tests that build the host's scenes with Load, run frames through Play with a chosen finger
 * count and tilt, and check the bike, UI, sound, saves and train by finding objects by name.
 * Engine objects, timers, PlayerPrefs, Time.timeScale and the static coin totals are shared by all
 * tests. For that reason the assembly attribute turns off parallel runs, and each test starts with
 * Load, which resets time scale and the sound and tutorial prefs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// One test a job of ../shared/JOBS.md, each through the host's scenes on the stand-in's loop.
public class JobTests {

	static void Load (string scene, int haveSound = 0, int iTutorial = 1) {
		// Debug.Log writes to standard error, so this silences the game's logging during tests.
		Console.SetError (TextWriter.Null);
		Scenes.Register ();
		// The time scale is static and an earlier pause or resume leaves it at 0 or 6, so each
		// load puts it back to 1.
		Time.timeScale = 1;
		// haveSound 0 leaves the music on and 1 mutes it. iTutorial 1 skips the tutorial, while 0
		// shows it.
		PlayerPrefs.SetInt ("haveSound", haveSound);
		PlayerPrefs.SetInt ("iTutorial", iTutorial);
		Engine.Load (scene);
	}

	// Plays up to n frames with that many fingers down and that tilt, stopping once `until` holds.
	static void Play (int n, int touches = 0, float tilt = 0, Func<bool> until = null) {
		Input.touchCount = touches;
		Input.acceleration = new Vector3 (tilt, 0, 0);
		// until is checked before every frame, so it can stop the run before the first one. n caps
		// the frames when the condition never holds.
		for (int i = 0; i < n && !(until?.Invoke () ?? false); i++) Engine.Frame ();
	}

	/// <summary>
	/// Unlike GameObject.Find, this also finds inactive objects, and it throws when no object has
	/// the name.
	/// </summary>
	static GameObject Find (string name) => Engine.objects.First (o => o.name == name);
	static Transform Bike => Find ("Player").transform;
	static PlayerMove Move => Find ("Player").GetComponent<PlayerMove> ();
	static UIManager UI => Find ("Manager").GetComponent<UIManager> ();
	static AudioSource Music => Camera.main.GetComponent<AudioSource> ();
	static string TextOf (string name) => Find (name).transform.FindChild ("Text").GetComponent<Text> ().text;
	static int ShownBar => Enumerable.Range (1, 5).First (i => Find ("SpeedBar" + i).activeSelf);
	static void Press (string button) => GameObject.Find ("Manager").SendMessage (button);

	/// <summary>
	/// This sets the barrier 15 ahead of the bike in its lane, and two frames let the bike's rays
	/// meet it.
	/// </summary>
	static void CrashIntoBarrier () {
		Find ("Barrier").transform.position = Bike.position + new Vector3 (0, 0, 15);
		Play (2);
	}

	[Fact]
	public void RideThrottleAndSteer () {
		Load ("PlayScene");
		Play (10, 1);
		Assert.Equal (104f, Move.speed, 3);
		Assert.True (Find ("EffectSpeed").activeSelf);
		Assert.NotEqual (0f, Move.wheel1.transform.eulerAngles.x);
		Play (2);
		// From 104, two frames without a finger leave 102.6, which is 0.7 less per frame. Twenty
		// more frames bring the speed into the 100 to 100.7 range asserted below.
		Assert.Equal (102.6f, Move.speed, 3);
		Assert.False (Find ("EffectSpeed").activeSelf);
		Play (20);
		Assert.InRange (Move.speed, 100f, 100.7f);
		// A tilt of 0.005 is too small to steer the bike, while 0.5 carries it more than 2
		// sideways in five frames.
		Play (5, 0, 0.005f);
		Assert.Equal (0f, Bike.position.x);
		Play (5, 0, 0.5f);
		Assert.True (Bike.position.x > 2);
	}

	[Fact]
	public void SpeedGrowsWithScore () {
		Load ("PlayScene");
		Play (300, 1);
		float top = Move.speed;
		// This stops on the frame the score reaches 2000. The next throttled frame must raise the
		// top speed held after 300 frames by exactly 3.
		Play (500, 1, 0, () => UI.getScore () >= 2000);
		Play (1, 1);
		Assert.Equal (top + 3, Move.speed, 3);
		Play (10);
		Play (30, 1);
		Assert.True (Move.speed > 181);
	}

	[Fact]
	public void BridgeJump () {
		Load ("PlayScene");
		PlayerController controller = Find ("Player").GetComponent<PlayerController> ();
		Play (300, 0, 0, () => controller.isJump);
		Assert.Equal ("Jump", Find ("Player").GetComponent<Animator> ().state);
		float peak = 0;
		// The lambda records the highest y while the jump lasts. That peak must pass 40, and the
		// bike must land back at -15.82, the height it started from.
		Play (600, 0, 0, () => { peak = Math.Max (peak, Bike.position.y); return !controller.isJump; });
		Assert.True (peak > 40);
		Assert.Equal (-15.82f, Bike.position.y, 3);
	}

	[Fact]
	public void CrashIntoBarrierOrEnemyBeside () {
		Load ("PlayScene");
		CrashIntoBarrier ();
		GameObject barrier = Find ("Barrier");
		Assert.Equal ("death", Music.clip.name);
		Assert.True (Music.isPlaying);
		Assert.False (barrier.GetComponent<EnemyMove> ().enabled);
		Assert.Equal ("Death3", barrier.GetComponent<Animator> ().state);
		Assert.True (Find ("Player").GetComponent<Animator> ().GetBool ("IsDeath"));
		Assert.Same (Find ("Empty").transform, Find ("Human").transform.parent);
		Assert.True (Find ("Human").GetComponent<Animator> ().enabled);
		Assert.False (Camera.main.GetComponent<CameraFollow> ().enabled);
		Assert.False (Move.enabled);

		Load ("PlayScene");
		// The enemy is set 5 to the side and 40 ahead, so ten frames must end the ride through a
		// side crash, with the enemy stopped as well.
		Find ("Enemy").transform.position = Bike.position + new Vector3 (5, 0, 40);
		Play (10);
		Assert.False (Move.enabled);
		Assert.False (Find ("Enemy").GetComponent<EnemyMove> ().enabled);
	}

	[Fact]
	public void NearMissPaysOnce () {
		Load ("PlayScene");
		// Without throttle the bike passes the enemy a lane to the right within 100 frames. The
		// near miss pays the enemy's 10 coins into the run and the Point label, shows the coin
		// effect and leaves the bike riding.
		Play (100);
		Assert.True (Find ("EffectCoinsNear").activeSelf);
		Assert.Equal (10, GameManager.coins);
		Assert.Equal ("10", TextOf ("Point"));
		Assert.True (Move.enabled);
	}

	[Fact]
	public void SpeedometerFollowsTheFinger () {
		Load ("PlayScene");
		Play (150, 1);
		// The label and bar are held while throttled and must both drop after 150 frames off the
		// throttle. A held finger turns the pointer to a negative z angle.
		int heldLabel = int.Parse (Find ("SpeedCount").GetComponent<Text> ().text), heldBar = ShownBar;
		Assert.True (Find ("Pointer").transform.localEulerAngles.z < 0);
		Play (150);
		Assert.True (heldLabel > int.Parse (Find ("SpeedCount").GetComponent<Text> ().text));
		Assert.True (heldBar > ShownBar);
	}

	[Fact]
	public void ScoreAddsSpeedBand () {
		Load ("PlayScene");
		Play (100, 1);
		int before = UI.getScore ();
		Play (1, 1);
		// At full throttle after 100 frames, one frame adds 2 to the score, and the Scores label
		// mirrors it.
		Assert.Equal (before + 2, UI.getScore ());
		Assert.Equal (UI.getScore ().ToString (), TextOf ("Scores"));
	}

	[Fact]
	public void TutorialStepsInOrder () {
		// With iTutorial 0 the steps go Tut1, Tut2, Tut3, TutEnd, each hiding the one before. Tut3
		// is gone from the hierarchy once TutEnd shows.
		Load ("PlayScene", 0, 0);
		Play (1, 1);
		Assert.True (Find ("Tut1").activeInHierarchy);
		Play (300, 1, 0, () => Find ("Tut2").activeSelf);
		Assert.False (Find ("Tut3").activeSelf);
		Play (300, 1, 0, () => Find ("Tut3").activeSelf);
		Assert.False (Find ("Tut2").activeSelf);
		Play (300, 1, 0, () => Find ("TutEnd").activeSelf);
		Assert.Null (Find ("Tutorial").transform.FindChild ("Tut3"));
		// At TutEnd time stops and iTutorial is saved as 1. Frames then add no score until
		// StartFromTutorial sets timeScale to 6 and hides the tutorial.
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (1, PlayerPrefs.GetInt ("iTutorial", 0));
		int score = UI.getScore ();
		Play (5, 1);
		Assert.Equal (score, UI.getScore ());
		Press ("StartFromTutorial");
		Assert.Equal (6, Time.timeScale);
		Assert.False (Find ("Tutorial").activeSelf);

		Load ("PlayScene");
		Play (1);
		Assert.False (Find ("Tutorial").activeSelf);

		// A first launch, with nothing stored, shows the tutorial.
		Process host = Process.Start (new ProcessStartInfo ("dotnet", typeof (Scenes).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true });
		// The host runs as its own process so that PlayerPrefs, kept only in memory, start empty.
		// "1 0 1" means one finger, no tilt and one frame.
		host.StandardInput.WriteLine ("1 0 1");
		host.StandardInput.Close ();
		Assert.Contains (" ui=PlayUI+Tut1 ", host.StandardOutput.ReadToEnd ());
		host.WaitForExit ();
	}

	[Fact]
	public void GameOverSavesScoreAndCoins () {
		// HighScores 0 makes this run's score the new best. The coin total is read first because
		// DataManager.coins is static and carries over between tests.
		PlayerPrefs.SetInt ("HighScores", 0);
		int saved = DataManager.coins;
		Load ("PlayScene");
		Play (100);
		CrashIntoBarrier ();
		// Game over is still hidden 190 frames after the crash and shows within 15 more. At that
		// point the run's 10 near-miss coins are added to the saved total.
		Play (190);
		Assert.False (UI.GameOver.activeSelf);
		Play (15, 0, 0, () => UI.GameOver.activeSelf);
		Assert.True (UI.GameOver.activeSelf);
		Assert.False (UI.PlayUI.activeSelf);
		string score = UI.getScore ().ToString ();
		Assert.Equal (score, Find ("txtScores").GetComponent<Text> ().text);
		Assert.Equal (score, Find ("txtHighScores").GetComponent<Text> ().text);
		Assert.Equal (saved + 10, DataManager.coins);
		Assert.Equal (saved + 10, PlayerPrefs.GetInt ("Coins", 0));
		Assert.Equal (0, Find ("GameServices").GetComponent<AdmobService> ().interstitials);
		// No interstitial is requested when game over shows, and exactly one has been requested
		// 150 frames later.
		Play (150);
		Assert.Equal (1, Find ("GameServices").GetComponent<AdmobService> ().interstitials);

		Load ("PlayScene");
		// A second crash before the enemy is passed must leave the best score and the saved coins
		// as they were.
		CrashIntoBarrier ();
		Play (210);
		Assert.Equal (score, Find ("txtHighScores").GetComponent<Text> ().text);
		Assert.Equal (score, PlayerPrefs.GetInt ("HighScores", 0).ToString ());
		Assert.Equal (saved + 10, DataManager.coins);
	}

	[Fact]
	public void PauseAndResume () {
		Load ("PlayScene");
		Play (10);
		Press ("btnPause");
		// Bike z and music time are taken right after the pause, so the next five frames can be
		// shown to change neither.
		float z = Bike.position.z, time = Music.time;
		Play (5);
		Assert.Equal (0, Time.timeScale);
		Assert.False (UI.PlayUI.activeSelf);
		Assert.True (UI.Pause.activeSelf);
		Assert.False (Music.isPlaying);
		Assert.Equal (z, Bike.position.z);
		Assert.Equal (time, Music.time);
		Press ("btnResume");
		// Resuming sets the time scale to 6, the same value the retry, reset and menu buttons
		// leave.
		Assert.Equal (6, Time.timeScale);
		Assert.True (UI.PlayUI.activeSelf);
		Assert.False (UI.Pause.activeSelf);
		Assert.True (Music.isPlaying);
	}

	[Fact]
	public void RetryResetAndMenuLoadTheirScenes () {
		// Each button is pressed on a fresh PlayScene, and the old Player must be gone from
		// Engine.objects after the load.
		foreach (var (button, scene) in new[] { ("btnRetry", "PlayScene"), ("btnReset", "PlayScene"), ("btnMenu", "MainMenu") }) {
			Load ("PlayScene");
			GameObject player = Find ("Player");
			Play (10);
			Press (button);
			Assert.Equal (scene, Application.loadedLevelName);
			Assert.Equal (6, Time.timeScale);
			Assert.DoesNotContain (player, Engine.objects);
		}
	}

	[Fact]
	public void CameraViewToggles () {
		Load ("PlayScene");
		Play (5);
		Vector3 normal = Camera.main.transform.position - Bike.position;
		Press ("changeCamera");
		Play (5);
		Vector3 view = Camera.main.transform.position - Bike.position;
		// With CameraFollow's default offsets, the normal view sits 30 behind the bike and the
		// other view 12 behind. Toggling back must restore the exact normal offset.
		Assert.True (view.z > normal.z);
		Press ("changeCamera");
		Play (5);
		Assert.Equal (normal, Camera.main.transform.position - Bike.position);
	}

	[Fact]
	public void MusicPlaysMutesAndLoops () {
		Load ("MainMenu");
		Play (1);
		Assert.Equal ("menu", Music.clip.name);
		Assert.True (Music.isPlaying);
		// The menu clip plays on the first frame, and setting haveSound to 1 stops it by the next
		// frame.
		PlayerPrefs.SetInt ("haveSound", 1);
		Play (1);
		Assert.False (Music.isPlaying);

		Load ("PlayScene");
		Play (700);
		Assert.Equal ("motoRun", Music.clip.name);
		// 700 frames are 14 s of frame time, yet the engine clip's time stays between 1 and 13.5,
		// so it has been rewound on the way. runSpeedSound then rewinds it to 0.
		Assert.InRange (Music.time, 1, 13.5f);
		Press ("runSpeedSound");
		Assert.Equal (0, Music.time);
		Press ("PlaySoundEffect");
		Assert.True (Find ("Manager").GetComponent<AudioSource> ().isPlaying);

		Load ("PlayScene", 1);
		// With haveSound 1 set at load, the music never starts.
		Play (5);
		Assert.False (Music.isPlaying);
	}

	[Fact]
	public void WagonFollowsLocomotive () {
		Load ("PlayScene");
		Play (50);
		Transform wagon = Find ("Wagon").transform, endPoint = Find ("Locomotive").transform.FindChild ("EndPoint");
		// At 50 per second, 50 frames of 0.02 s move the locomotive 50, putting its EndPoint at
		// 240. The wagon must be within 1 of that point.
		Assert.InRange (wagon.position.z - endPoint.position.z, -1, 1);
		Assert.True (endPoint.position.z > 230);
		// Shifting the locomotive 5 to the right must turn the wagon toward it, which gives a
		// positive yaw.
		Find ("Locomotive").transform.position = Find ("Locomotive").transform.position + new Vector3 (5, 0, 0);
		Play (1);
		Assert.True (wagon.eulerAngles.y > 0);
	}

	[Fact]
	public void RetryAfterCrashStillRewindsEngineClip () {
		Load ("PlayScene");
		CrashIntoBarrier ();
		Press ("btnRetry");
		// Retrying after a crash reloads the scene, and the engine clip must then play and be
		// rewound just as on a fresh start.
		Play (700);
		Assert.Equal ("motoRun", Music.clip.name);
		Assert.InRange (Music.time, 1, 13.5f);
	}

	[Fact]
	public void LaterJumpNeverClimbsDuringItsFall () {
		Load ("PlayScene");
		PlayerController controller = Find ("Player").GetComponent<PlayerController> ();
		Play (300, 0, 0, () => controller.isJump);
		Play (600, 0, 0, () => !controller.isJump);
		// The second jump runs at timeScale 6, six fixed steps a frame, with the bridge moved 20
		// ahead. After 45 frames the bike's height must never rise again until the jump ends.
		Time.timeScale = 6;
		Find ("Brige").transform.position = Bike.position + new Vector3 (0, 0, 20);
		Play (5, 0, 0, () => controller.isJump);
		Play (45);
		for (int i = 0; i < 100 && controller.isJump; i++) {
			float last = Bike.position.y;
			Play (1);
			Assert.True (Bike.position.y <= last || !controller.isJump, "climbed from " + last + " to " + Bike.position.y);
		}
		Assert.False (controller.isJump);
	}
}
