/*
 * Checks for crashes with raycasts every frame. A forward ray reaches 12 units from 2 units above
 * the player. Two side rays per side reach 10 units, one from the player and one 29 units further
 * along world z. Enemies and barriers kill the player, and a "Brige" ahead starts a jump. An enemy
 * the side rays see between 6.5 and 10 units away pays near-miss coins once. After Death, Update
 * drifts the body forward until StopGame stops all processing.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	private Vector3 DirectionFront;
	private Vector3 DirectionLeft;
	private Vector3 DirectionRight;
	public bool isJump = false;
	private bool isDeath = false;
	private bool didStop;
	private GameObject objHit;

	// Use this for initialization
	void Start () {
		this.didStop = false;
		// These vectors are fixed from the starting rotation. Their lengths matter only to
		// DrawRay, because every Raycast passes its own maximum distance.
		this.DirectionFront = base.transform.TransformDirection (Vector3.forward) * 30f;
		this.DirectionLeft = base.transform.TransformDirection (Vector3.left) * 10f;
		this.DirectionRight = base.transform.TransformDirection (Vector3.right) * 10f;
	}
	
	// Update is called once per frame
	private void Update () {
		if (this.isDeath && !this.didStop) {
			// Invoke is scheduled again on every dying frame. The first call lands 4 s after
			// death, sets didStop and ends this branch.
			base.Invoke ("StopGame", 4f);
			float x = base.transform.position.x;
			// Drift back toward the lane band of x from -10 to 10 while sliding 2 units forward
			// per frame. For example, x = -14 becomes -12, then -10, and from there the body moves
			// straight ahead.
			if (x < -10f) {
				base.transform.position = base.transform.position + new Vector3 (2f, 0f, 2f);
			} else if (x > 10f) {
				base.transform.position = base.transform.position + new Vector3 (-2f, 0f, 2f);
			} else {
				base.transform.position = base.transform.position + new Vector3 (0f, 0f, 2f);
			}
		} else 
		if(!didStop){
			RaycastHit raycastHit;
			Debug.DrawRay (base.transform.position, this.DirectionFront, Color.green);
			if (Physics.Raycast (base.transform.position + new Vector3 (0f, 2f, 0f), this.DirectionFront, out raycastHit, 12f)) {
				// Road and bridge hits are never lethal. Only objects tagged "Enemy" or "Barrier"
				// kill.
				if (raycastHit.transform.gameObject.tag != "Road" && raycastHit.transform.gameObject.tag != "Brige") {
					if (raycastHit.transform.gameObject.tag == "Enemy" || raycastHit.transform.gameObject.tag == "Barrier") {
						this.Death ();
						// The struck object stops moving and plays "Death3", so both tags need
						// EnemyMove and Animator components.
						raycastHit.transform.GetComponent<EnemyMove> ().enabled = false;
						raycastHit.transform.GetComponent<Animator> ().enabled = true;
						raycastHit.transform.GetComponent<Animator> ().Play ("Death3");
					}
				} else if (raycastHit.transform.gameObject.tag == "Brige") {
					this.isJump = true;
					base.transform.GetComponent<Animator> ().Play ("Jump");
				}
			}
			// The || short-circuits. When the first ray hits something other than road, the second
			// ray is not cast and raycastHit holds the first hit. Otherwise raycastHit holds the
			// second ray's result.
			if ((Physics.Raycast (base.transform.position + new Vector3 (0f, 2f, 0f), this.DirectionLeft, out raycastHit, 10f) && raycastHit.transform.gameObject.tag != "Road") || 
				(Physics.Raycast (base.transform.position + new Vector3 (0f, 2f, 29f), this.DirectionLeft, out raycastHit, 10f) && raycastHit.transform.gameObject.tag != "Road")) {
				// A hit within 6.5 units is a crash. From 6.5 up to the 10-unit range, an enemy
				// counts only as a near miss.
				if (raycastHit.distance <= 6.5f) {
					if (raycastHit.transform.gameObject.tag == "Enemy" || raycastHit.transform.gameObject.tag == "Barrier") {
						this.Death ();
					raycastHit.transform.GetComponent<EnemyMove> ().enabled = false;
					raycastHit.transform.GetComponent<Animator> ().enabled = true;
					raycastHit.transform.GetComponent<Animator> ().Play ("Death3");
					}
				} else if (raycastHit.transform.gameObject.tag == "Enemy") {
					Debug.Log ("Crash Enemy : " + raycastHit.distance);
					if (raycastHit.transform.GetComponent<EnemyController> ().GetObjEffectCoinsNear () != null) {
						raycastHit.transform.GetComponent<EnemyController> ().GetObjEffectCoinsNear ().SetActive (true);
						EnemyController enemyController = raycastHit.transform.GetComponent<EnemyController> ();
						// isNear makes each enemy pay scoreNear once, even though the ray sees it
						// on many frames. The HUD text under "Point" is refreshed at that moment.
						if (!enemyController.isNear) {
							enemyController.isNear = true;
							GameManager.coins += enemyController.scoreNear;
							GameObject.Find ("Point").transform.FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().text = GameManager.coins.ToString ();
						}
					}
				}
			}
			
			// Mirror of the left-side check, with identical distances and rewards.
			if ((Physics.Raycast (base.transform.position + new Vector3 (0f, 2f, 0f), this.DirectionRight, out raycastHit, 10f) && raycastHit.transform.gameObject.tag != "Road") || 
				(Physics.Raycast (base.transform.position + new Vector3 (0f, 2f, 29f), this.DirectionRight, out raycastHit, 10f) && raycastHit.transform.gameObject.tag != "Road")) {
				Debug.Log ("Crash" + raycastHit.transform.gameObject.name);
			if (raycastHit.distance <= 6.5f) {
					if (raycastHit.transform.gameObject.tag == "Enemy" || raycastHit.transform.gameObject.tag == "Barrier") {
						this.Death ();
					raycastHit.transform.GetComponent<EnemyMove> ().enabled = false;
					raycastHit.transform.GetComponent<Animator> ().enabled = true;
					raycastHit.transform.GetComponent<Animator> ().Play ("Death3");
					}
			} else if (raycastHit.transform.gameObject.tag == "Enemy") {
					Debug.Log ("Crash Enemy : " + raycastHit.distance);
					if (raycastHit.transform.GetComponent<EnemyController> ().GetObjEffectCoinsNear () != null) {
						raycastHit.transform.GetComponent<EnemyController> ().GetObjEffectCoinsNear ().SetActive (true);
						EnemyController enemyController = raycastHit.transform.GetComponent<EnemyController> ();
						if (!enemyController.isNear) {
							enemyController.isNear = true;
							GameManager.coins += enemyController.scoreNear;
							GameObject.Find ("Point").transform.FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().text = GameManager.coins.ToString ();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// With isDeath false and didStop true, neither branch of Update runs again.
	/// </summary>
	private void StopGame () {
		this.isDeath = false;
		this.didStop = true;
	}

	private void Death () {
		// Rays can hit on several frames in a row, and this guard makes the death sequence run
		// once.
		if (this.isDeath) {
			return;
		}
		MusicManager.isDead = true;
		base.transform.FindChild ("EffectSpeed").gameObject.SetActive (false);
		GameObject.Find ("Manager").transform.GetComponent<MusicManager> ().deathSound ();
		base.transform.GetComponent<PlayerMove> ().enabled = false;
		// "Empty" takes the player's pose, and the "Human" child is then reparented to it. The
		// rider stays at the crash point and animates on its own while the vehicle keeps drifting.
		GameObject.Find ("Empty").transform.position = base.transform.position;
		GameObject.Find ("Empty").transform.localRotation = base.transform.localRotation;
		// Fetched before reparenting, while it can still be found as a child of this transform.
		Transform human = base.transform.FindChild ("Human");
		base.transform.GetComponent<Animator> ().SetBool ("IsDeath", true);
		this.isDeath = true;
		base.StartCoroutine (Camera.main.transform.GetComponent<CameraFollow> ().Shake ());
		Camera.main.transform.GetComponent<CameraFollow> ().enabled = false;
		// The 4-second delay lines up with the StopGame Invoke above.
		base.StartCoroutine(GameObject.Find("Manager").transform.GetComponent<UIManager>().showGameOver(4));
		if (base.transform.FindChild ("Human") != null) {
			base.transform.FindChild ("Human").parent = GameObject.Find ("Empty").transform;
			human.GetComponent<Animator> ().enabled = true;
		}
	}
}
