/*
 * Reads commands from standard input and answers each with one status line of name=value pairs. A
 * line "pref key n" stores an integer preference. Three numbers set the finger count and the
 * sideways tilt, then run that many frames. Any other line calls the method named by its first
 * word on the active Manager object. Status reads the scene back by object name and shows "-" for
 * whatever the scene lacks.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Plays the engine's part: loads PlayScene, then feeds each typed line to the game and prints what the screen shows.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Register ();
Engine.Load ("PlayScene");
string line;
while ((line = Console.ReadLine ()) != null) {
	string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	// A line that fits neither numeric form falls through to SendMessage. For example, "pref x"
	// sends "pref" and "1 2" sends "1" as a method name.
	if (words.Length == 3 && words[0] == "pref" && int.TryParse (words[2], out int value)) {
		PlayerPrefs.SetInt (words[1], value);
	} else if (words.Length == 3 && int.TryParse (words[0], out int touches) && float.TryParse (words[1], out float tilt) && int.TryParse (words[2], out int frames)) {
		Input.touchCount = touches;
		Input.acceleration = new Vector3 (tilt, 0, 0);
		for (int i = 0; i < frames; i++) Engine.Frame ();
	} else {
		GameObject.Find ("Manager").SendMessage (words[0]);
	}
	Console.WriteLine (Status ());
}

// Unlike GameObject.Find, this also sees inactive objects, and it gives null when no object has
// the name, which Of turns into "-".
static GameObject Get (string name) => Engine.objects.FirstOrDefault (o => o.name == name);

static string Of (GameObject gameObject, Func<GameObject, object> show) => gameObject == null ? "-" : show (gameObject).ToString ();

static string Xyz (Vector3 v) => v.x.ToString ("0.0") + "," + v.y.ToString ("0.0") + "," + v.z.ToString ("0.0");

static string Label (GameObject gameOver, string name) => gameOver.transform.FindChild ("GameOverBg").FindChild (name).GetComponent<Text> ().text;

static string Status () {
	GameObject player = Get ("Player");
	// This is the first active bar of SpeedBar1 to SpeedBar5. Substring(8) keeps what follows
	// "SpeedBar", so SpeedBar3 filled to 0.4 shows as "bar=3:0.40".
	GameObject bar = Enumerable.Range (1, 5).Select (i => Get ("SpeedBar" + i)).FirstOrDefault (b => b != null && b.activeSelf);
	string ui = string.Join ("+", new[] { "PlayUI", "Pause", "Tut1", "Tut2", "Tut3", "TutEnd", "GameOver" }.Where (n => Get (n)?.activeInHierarchy == true));
	AudioSource music = Camera.main.GetComponent<AudioSource> ();
	GameObject gameOver = Get ("GameOver");
	return "scene=" + Application.loadedLevelName
		+ " score=" + Of (Get ("Scores"), o => o.transform.FindChild ("Text").GetComponent<Text> ().text)
		+ " speed=" + Of (Get ("SpeedCount"), o => o.GetComponent<Text> ().text)
		+ " coins=" + Of (Get ("Point"), o => o.transform.FindChild ("Text").GetComponent<Text> ().text)
		+ " bar=" + Of (bar, o => o.name.Substring (8) + ":" + o.GetComponent<Image> ().fillAmount.ToString ("0.00"))
		+ " ui=" + (ui == "" ? "-" : ui)
		+ " time=" + Time.timeScale
		+ " bike=" + Of (player, o => Xyz (o.transform.position))
		+ " v=" + Of (player, o => o.GetComponent<PlayerMove> ().speed.ToString ("0.0"))
		+ " fx=" + Of (player, o => o.transform.FindChild ("EffectSpeed").gameObject.activeSelf ? 1 : 0)
		+ " dead=" + Of (player, o => o.GetComponent<PlayerMove> ().enabled ? 0 : 1)
		+ " cam=" + Of (player, o => Xyz (Camera.main.transform.position - o.transform.position))
		+ " music=" + (music.clip == null ? "-" : music.clip.name) + ":" + (music.isPlaying ? "playing" : music.isPaused ? "paused" : "stopped") + ":" + music.time.ToString ("0.0")
		+ " train=" + Of (Get ("Wagon"), o => o.transform.position.z.ToString ("0.0") + "," + o.transform.eulerAngles.y.ToString ("0.0"))
		+ " over=" + Of (gameOver != null && gameOver.activeSelf ? gameOver : null, o => Label (o, "txtScores") + "/" + Label (o, "txtHighScores"))
		+ " saved=" + DataManager.coins
		+ " ads=" + Of (Get ("GameServices"), o => o.GetComponent<AdmobService> ().interstitials);
}
