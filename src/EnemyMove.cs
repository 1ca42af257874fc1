using UnityEngine;

public class EnemyMove : MonoBehaviour {

	public float speed = 20f;

	// Drives forward along z in game time; a crash disables this and the enemy stops.
	void FixedUpdate () {
		transform.position = transform.position + Vector3.forward * speed * Time.deltaTime;
	}
}
