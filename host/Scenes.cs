/*
 * Register maps each scene name to a builder that Engine.Load runs once the old objects are
 * cleared. PlayScene wires the bike, the manager scripts, the UI panels, the obstacles and a
 * two-car train. MainMenu gets only a camera with its menu clip and a MusicManager. New places an
 * object at a local position under an optional parent, and Solid adds a tagged box that raycasts
 * can hit.
 */
using UnityEngine;
using UnityEngine.UI;

// Builds in code the two scenes that the scripts load by name, with only what they look up.
public static class Scenes {

	public static void Register () {
		Engine.scenes["PlayScene"] = PlayScene;
		Engine.scenes["MainMenu"] = MainMenu;
	}

	static void PlayScene () {
		// The bike starts at height -15.82, level with the obstacles below. The road box, centred
		// at -20 and 8 high, has its top at -16, just under the bike.
		GameObject player = New ("Player", null, 0, -15.82f, 0);
		MainCamera ().AddComponent<CameraFollow> ().objFollow = player;

		GameObject manager = New ("Manager");
		manager.AddComponent<GameManager> ();
		MusicManager music = manager.AddComponent<MusicManager> ();
		music.motoRun = new AudioClip { name = "motoRun" };
		music.death = new AudioClip { name = "death" };
		// This source on the manager carries the click clip. The music is read from the camera's
		// own source, the one Camera.main finds.
		manager.AddComponent<AudioSource> ().clip = new AudioClip { name = "click" };
		UIManager ui = manager.AddComponent<UIManager> ();

		PlayerMove move = player.AddComponent<PlayerMove> ();
		move.wheel1 = New ("Wheel1", player.transform);
		move.wheel2 = New ("Wheel2", player.transform);
		player.AddComponent<PlayerController> ();
		player.AddComponent<Animator> ();
		New ("EffectSpeed", player.transform);
		New ("Human", player.transform).AddComponent<Animator> ().enabled = false;
		New ("EndPoint", player.transform);
		New ("Empty");

		ui.PlayUI = New ("PlayUI");
		GameObject bars = New ("SpeedBarBg", ui.PlayUI.transform);
		for (int i = 1; i <= 5; i++) {
			New ("SpeedBar" + i, bars.transform).AddComponent<Image> ();
		}
		New ("clock", ui.PlayUI.transform).AddComponent<Image> ();
		New ("Pointer", ui.PlayUI.transform);
		New ("SpeedCount", ui.PlayUI.transform).AddComponent<Text> ();
		New ("Text", New ("Scores", ui.PlayUI.transform).transform).AddComponent<Text> ().text = "0";
		New ("Text", New ("Point", ui.PlayUI.transform).transform).AddComponent<Text> ().text = "0";

		ui.GameOver = New ("GameOver");
		GameObject gameOverBg = New ("GameOverBg", ui.GameOver.transform);
		New ("txtScores", gameOverBg.transform).AddComponent<Text> ();
		New ("txtHighScores", gameOverBg.transform).AddComponent<Text> ();
		// GameOver and Pause start hidden. Of the tutorial steps only Tut1 is active, while the
		// Tutorial parent itself stays active.
		ui.GameOver.SetActive (false);
		ui.Pause = New ("Pause");
		ui.Pause.SetActive (false);
		ui.Tutorial = New ("Tutorial");
		foreach (string step in new[] { "Tut1", "Tut2", "Tut3", "TutEnd" }) {
			New (step, ui.Tutorial.transform).SetActive (step == "Tut1");
		}
		New ("GameServices").AddComponent<AdmobService> ();

		// The road, then in the order a rider meets them: an enemy a lane to the right, the bridge, the barrier.
		Solid ("Road", 0, -20f, 50000, 40, 100000);
		// Solid takes x, y, z, then width and depth. The road at z 50000 with depth 100000
		// therefore spans z 0 to 100000 beneath everything here.
		GameObject enemy = Solid ("Enemy", 8, -15.82f, 300, 2, 10);
		enemy.AddComponent<EnemyMove> ();
		enemy.AddComponent<EnemyController> ();
		New ("EffectCoinsNear", enemy.transform).SetActive (false);
		enemy.AddComponent<Animator> ().enabled = false;
		Solid ("Brige", 0, -15.82f, 800, 40, 10);
		GameObject barrier = Solid ("Barrier", 0, -15.82f, 6000, 6, 4);
		barrier.AddComponent<EnemyMove> ().speed = 0;
		barrier.AddComponent<Animator> ().enabled = false;

		// The train runs at x -30, off the road. The locomotive's EndPoint sits at z 190, and the
		// wagon starts at 170, 20 short of it.
		GameObject locomotive = New ("Locomotive", null, -30, -15.82f, 200);
		locomotive.AddComponent<EnemyMove> ().speed = 50;
		New ("EndPoint", locomotive.transform, 0, 0, -10);
		GameObject wagon = New ("Wagon", null, -30, -15.82f, 170);
		New ("EndPoint", wagon.transform, 0, 0, -10);
		wagon.AddComponent<TrainFollow> ().objFollow = locomotive;
	}

	static void MainMenu () {
		MainCamera ().GetComponent<AudioSource> ().clip = new AudioClip { name = "menu" };
		New ("Manager").AddComponent<MusicManager> ();
	}

	static GameObject MainCamera () {
		GameObject camera = New ("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		camera.AddComponent<AudioSource> ();
		return camera;
	}

	static GameObject New (string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject gameObject = new GameObject (name);
		// The parent is set before localPosition, so x, y, z count from the parent. The parent
		// setter keeps the fresh object's world origin, and the next line then overwrites that
		// local value.
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition = new Vector3 (x, y, z);
		return gameObject;
	}

	// A box that the bike's rays meet, tagged with its name.
	static GameObject Solid (string name, float x, float y, float z, float width, float depth) {
		GameObject solid = New (name, null, x, y, z);
		// Each box is tagged with its own name, so a ray hit can tell Road, Enemy, Brige and
		// Barrier apart. Every box is 8 high.
		solid.tag = name;
		solid.AddComponent<BoxCollider> ().size = new Vector3 (width, 8, depth);
		return solid;
	}
}
