// Stands in for the Unity engine's objects and components; it is not Unity, only what the game calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;

		public static void Destroy (Object obj, float t) {
			// Only a GameObject can be destroyed here, because a component fails the cast, unlike
			// Unity, which destroys either.
			Engine.Later (t, ((GameObject)obj).Remove);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void Invoke (string methodName, float time) {
			Engine.Later (time, () => Engine.Call (this, methodName));
		}

		public void StartCoroutine (IEnumerator routine) {
			Engine.Step (routine);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// This only sets the flag: unlike Unity, no OnEnable or OnDisable runs.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		/// <summary>
		/// No Awake or OnEnable runs here, unlike Unity, which calls them as the component is
		/// added. Start waits for the next Engine.Frame.
		/// </summary>
		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);

		public void SendMessage (string methodName) {
			bool received = false;
			foreach (Component component in components.ToList ()) received |= Engine.Call (component, methodName);
			if (!received) Debug.Log ("SendMessage " + methodName + " has no receiver!");
		}

		internal void Remove () {
			transform.parent = null;
			Engine.objects.Remove (this);
			foreach (Transform child in transform.children.ToList ()) child.gameObject.Remove ();
		}
	}

	public enum Space { World, Self }

	// Positions nest through parents by translation only; rotations are kept per object.
	public class Transform : Component {
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 eulerAngles;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = world;
			}
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 localEulerAngles {
			get { return eulerAngles; }
			set { eulerAngles = value; }
		}

		public Transform FindChild (string name) => children.FirstOrDefault (c => c.gameObject.name == name);

		public Vector3 TransformDirection (Vector3 direction) {
			double yaw = eulerAngles.y * System.Math.PI / 180;
			return new Vector3 ((float)(direction.x * System.Math.Cos (yaw) + direction.z * System.Math.Sin (yaw)), direction.y, (float)(direction.z * System.Math.Cos (yaw) - direction.x * System.Math.Sin (yaw)));
		}

		public void Rotate (Vector3 eulers, Space relativeTo) {
			eulerAngles = eulerAngles + eulers;
		}
	}
}
