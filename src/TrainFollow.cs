/*
 * Each physics step, moves this object toward objFollow's "EndPoint" child with a Lerp factor of
 * deltaTime*30. It then yaws the object from the x/z ratio of the gap left between the two
 * EndPoints, and the yaw stays 0 when that gap has no x part.
 */
using UnityEngine;

public class TrainFollow : MonoBehaviour {

	public GameObject objFollow;

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
			FollowTarget();
	}

	void FollowTarget () {

		Vector3 posTarget = objFollow.transform.FindChild("EndPoint").position;




			this.transform.position = Vector3.Lerp(this.transform.position,posTarget,Time.deltaTime*30);
			Vector3 direction = posTarget - this.transform.FindChild("EndPoint").position;
				Debug.Log(direction);

			float yaw = 0f;
			if(direction.x != 0) {
					yaw = Mathf.Atan(direction.x/direction.z)*180/3.14f;
			}
			transform.eulerAngles = new Vector3(0,yaw,0);
	}
}
