// Stands in for the Unity engine's time, input, storage, scenes, sound, animation and UI; it is not Unity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime;
	}

	// The host sets what the fingers and the tilt give.
	public static class Input {
		public static int touchCount;
		public static Vector3 acceleration;
		public static float GetAxis (string axisName) => 0;
	}

	// Kept in memory for the process.
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> values = new Dictionary<string, int> ();
		public static int GetInt (string key, int defaultValue) => values.TryGetValue (key, out int value) ? value : defaultValue;
		public static void SetInt (string key, int value) { values[key] = value; }
		public static void Save () { }
	}

	public static class Application {
		public static string loadedLevelName;
		public static void LoadLevel (string name) { Engine.Load (name); }
		public static void LoadLevelAsync (string name) { Engine.Load (name); }
	}

	public class Camera : Behaviour {
		public static Camera main => Engine.objects.FirstOrDefault (o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera> ();
	}

	public class AudioClip : Object { }

	// time runs on by real frame time while playing; Stop, or a new clip, rewinds it.
	public class AudioSource : Behaviour {
		private AudioClip audioClip;
		public bool loop;
		public float time;
		public bool isPlaying;
		public bool isPaused;

		public AudioClip clip {
			get { return audioClip; }
			set { audioClip = value; Stop (); }
		}

		public void Play () { isPlaying = true; isPaused = false; }
		public void Stop () { isPlaying = false; isPaused = false; time = 0; }
		public void Pause () { isPaused = isPlaying; isPlaying = false; }
		public void UnPause () { isPlaying |= isPaused; isPaused = false; }
	}

	// Keeps the last state played and the parameters set, to be read back.
	public class Animator : Behaviour {
		public string state;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object> ();
		public void Play (string stateName) { state = stateName; }
		public void SetBool (string name, bool value) { parameters[name] = value; }
		public void SetFloat (string name, float value) { parameters[name] = value; }
		public bool GetBool (string name) => parameters.TryGetValue (name, out object value) && (bool)value;
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public float fillAmount = 1;
	}
}
