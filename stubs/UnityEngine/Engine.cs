// Stands in for the Unity engine's scene loading and frame loop; it is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float frameTime = 0.02f;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<(double due, int frame, Action action)> timers = new List<(double, int, Action)> ();
		static double gameTime;
		static float fixedSteps;
		static int frame;

		public static void Load (string name) {
			objects.Clear ();
			timers.Clear ();
			Application.loadedLevelName = name;
			scenes[name] ();
		}

		// One frame of real time: FixedUpdate once per 0.02 s of game time, then Update and LateUpdate.
		public static void Frame () {
			foreach (MonoBehaviour behaviour in Live ().Where (b => !b.started).ToList ()) {
				behaviour.started = true;
				Call (behaviour, "Start");
			}
			Time.deltaTime = frameTime;
			for (fixedSteps += Time.timeScale; fixedSteps >= 1; fixedSteps--) Each ("FixedUpdate");
			Time.deltaTime = frameTime * Time.timeScale;
			Each ("Update");
			Each ("LateUpdate");
			gameTime += Time.deltaTime;
			foreach (var timer in timers.Where (t => t.frame < frame && t.due <= gameTime + 1e-4f).ToList ()) {
				timers.Remove (timer);
				timer.action ();
			}
			frame++;
			foreach (AudioSource source in objects.Select (o => o.GetComponent<AudioSource> ()).Where (s => s != null && s.isPlaying)) {
				// Time grows by real frame time with no end and isPlaying stays set, unlike Unity,
				// which stops a source at its clip's end or wraps a looping one.
				source.time += frameTime;
			}
		}

		static IEnumerable<MonoBehaviour> Live () => objects.ToList ().SelectMany (o => o.components).OfType<MonoBehaviour> ().Where (b => b.enabled && b.gameObject.activeInHierarchy);

		static void Each (string method) {
			foreach (MonoBehaviour behaviour in Live ().ToList ()) {
				if (behaviour.enabled) Call (behaviour, method);
			}
		}

		internal static bool Call (object target, string method) {
			MethodInfo info = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			info?.Invoke (target, null);
			return info != null;
		}

		internal static void Later (float seconds, Action action) {
			timers.Add ((gameTime + seconds, frame, action));
		}

		// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds that much game time.
		internal static void Step (IEnumerator routine) {
			// A coroutine resumes here after LateUpdate, whereas Unity resumes yield null and
			// WaitForSeconds after Update.
			if (routine.MoveNext ()) Later ((routine.Current as WaitForSeconds)?.seconds ?? 0, () => Step (routine));
		}
	}
}
