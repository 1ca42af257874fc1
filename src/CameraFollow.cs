using UnityEngine;
using System.Collections;

public class CameraFollow : MonoBehaviour {

	public GameObject objFollow;
	public Vector3 offset = new Vector3 (0, 10, -30);
	public Vector3 offsetView = new Vector3 (0, 4, -12);
	private bool isView;

	void LateUpdate () {
		transform.position = objFollow.transform.position + (isView ? offsetView : offset);
	}

	public void changeCameraView () {
		isView = true;
		LateUpdate ();
	}

	public void changeToNormal () {
		isView = false;
		LateUpdate ();
	}

	// Jolts the camera from side to side for half a second of game time, then puts it back.
	public IEnumerator Shake () {
		Vector3 start = transform.position;
		float jolt = 0.5f;
		for (float t = 0; t < 0.5f; t += Time.deltaTime) {
			transform.position = start + Vector3.right * jolt;
			jolt = -jolt;
			yield return null;
		}
		transform.position = start;
	}
}
