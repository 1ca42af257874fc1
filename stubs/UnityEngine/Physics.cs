// Stands in for the Unity engine's physics: rays against axis-aligned boxes; it is not Unity.
using System;
using System.Linq;

namespace UnityEngine {
	public class BoxCollider : Component {
		public Vector3 size = new Vector3 (1, 1, 1);
	}

	public struct RaycastHit {
		public Transform transform;
		public float distance;
	}

	public static class Physics {
		// The nearest box along the ray within maxDistance; a box the ray starts inside is skipped.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit ();
			Vector3 d = direction / direction.magnitude;
			foreach (BoxCollider box in Engine.objects.Where (go => go.activeInHierarchy).Select (go => go.GetComponent<BoxCollider> ()).Where (b => b != null)) {
				Vector3 o = origin - box.transform.position, h = box.size / 2;
				if (Math.Abs (o.x) < h.x && Math.Abs (o.y) < h.y && Math.Abs (o.z) < h.z) continue;
				float near = 0, far = hitInfo.transform == null ? maxDistance : hitInfo.distance;
				if (Slab (o.x, d.x, h.x, ref near, ref far) && Slab (o.y, d.y, h.y, ref near, ref far) && Slab (o.z, d.z, h.z, ref near, ref far)) {
					hitInfo = new RaycastHit { transform = box.transform, distance = near };
				}
			}
			return hitInfo.transform != null;
		}

		static bool Slab (float o, float d, float h, ref float near, ref float far) {
			if (d == 0) return Math.Abs (o) <= h;
			float t1 = (-h - o) / d, t2 = (h - o) / d;
			near = Math.Max (near, Math.Min (t1, t2));
			far = Math.Min (far, Math.Max (t1, t2));
			return near <= far;
		}
	}
}
