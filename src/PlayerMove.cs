/*
 * Moves the player forward each physics step. Speed rises by 0.4 while any touch is held, up to
 * maxSpeed, and falls by 0.7 toward the starting speed otherwise. Device tilt steers sideways.
 * UIManager's score raises both speed and cap in steps. While PlayerController.isJump is set,
 * height follows a parabola for up to 5 s of rise and 5 s of fall, then snaps back to ground
 * level.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour {

	public float speed = 100.0f;
	public float speedTurn = 20f;
	private float startSpeed;
	public GameObject wheel1;
	public GameObject wheel2;
	public float speedWheel = 100.0f;
	private float maxSpeed = 180;
	private int oldScore;

	// Use this for initialization
	void Start () {
		startSpeed = speed;

	}
	
	void FixedUpdate () {

		increaseSpeedFollowScore();
	
		float valueMove = Input.GetAxis("Vertical");
		// The touch count replaces the axis value, so any number of fingers counts as
		// accelerating.
		valueMove = Input.touchCount;

		

			if(valueMove > 0) {
					transform.FindChild("EffectSpeed").gameObject.SetActive(true);
					// The step is skipped unless it stays below the cap. For example, at 179.8 the
					// sum 180.2 is not below 180, so speed stays at 179.8.
					if(speed + 0.4f < maxSpeed) {
							speed += 0.4f;
					}
					
			} else {
					transform.FindChild("EffectSpeed").gameObject.SetActive(false);
					if(speed - 0.7f > startSpeed) {
							speed -= 0.7f;
					}
					
					
			}

				
			//set up wheel
			if(wheel1 != null && wheel2 != null){
					wheel1.transform.Rotate(new Vector3(-speedWheel*(Time.deltaTime),0,0),Space.Self);
					wheel2.transform.Rotate(new Vector3(speedWheel*(Time.deltaTime),0,0),Space.Self);
			}
			//end set up wheel
		


		float valueTurn = Input.acceleration.x;
		float speedMove = speedTurn;

		// Dead zone: tilt smaller than 0.01 is treated as level.
		if(Mathf.Abs(valueTurn) < 0.01f) {
				valueTurn = 0f;
		}
		//set animation head
		transform.GetComponent<Animator>().SetFloat("ValueMove",(valueTurn+1)/2);
		
		
		
		if(valueTurn > 0) {
				speedMove = speedTurn*valueTurn;
		} else if(valueTurn < 0){
				speedMove = speedTurn*valueTurn;
		} else {
				speedMove = 0f;
		}
		var fsMove = new Vector3(transform.position.x + speedMove,transform.position.y,transform.position.z + speed );
		if(Time.timeScale != 0){
				if(!transform.GetComponent<PlayerController>().isJump) {
						// The step length scales with speed and is divided by timeScale. At speed
						// 100 and timeScale 6 the step is about 0.92 units.
						transform.position = Vector3.MoveTowards(transform.position,fsMove,0.055f*speed/Time.timeScale);
				} else {
						timeUp += Time.deltaTime;
						if(timeUp < 5) {
								// The rise is y = -15.82 + 39.2t - 5t², which starts at ground
								// level (-15.82) when t = 0. It peaks near 61.0 at t = 3.92, and
								// by t = 5 it targets about 55.2.
								fsMove = new Vector3(transform.position.x + speedMove,-15.82f + 39.2f*(timeUp) - 5*(timeUp)*(timeUp),transform.position.z + speed );
								transform.position = Vector3.MoveTowards(transform.position,fsMove,0.055f*speed/Time.timeScale);
						} else {
								// Zero acts as "not captured yet": the height reached when the
								// rise ends is stored once and becomes the start of the fall.
								if(Maxtransform == 0) {
										Maxtransform = transform.position.y;
										Debug.Log("Maxtransform : " + Maxtransform);
								}
								timeDown += Time.deltaTime;
								if(timeDown < 5) {
										fsMove = new Vector3(transform.position.x + speedMove,Maxtransform  - 5*(timeDown)*(timeDown),transform.position.z + speed );
										transform.position = Vector3.MoveTowards(transform.position,fsMove,0.055f*speed/Time.timeScale);
								} else {
										// After the fall the player is snapped to ground y. The
										// timers and captured height are cleared so the next
										// bridge can start a fresh jump.
										transform.position = new Vector3(transform.position.x,-15.82f,transform.position.z);
										timeUp = 0;
										timeDown = 0;
										Maxtransform = 0;
										transform.GetComponent<PlayerController>().isJump = false;
								}
								
						}
						
				}
				
		}

			
		

		
	}

	void increaseSpeedFollowScore() {

			int score = GameObject.Find("Manager").transform.GetComponent<UIManager>().getScore();
			// Integer division makes a step every 2000 points, and speed and cap grow by 3 times
			// the step number. For example, reaching 4000 gives step 2 and adds 6 to both.
			if(oldScore != score/2000) {
					speed = speed + score/2000*3;
					maxSpeed = maxSpeed + score/2000*3;
					oldScore = score/2000;
			}
	}
	/// <summary>
	/// Jump state, kept only while isJump is set and reset at landing.
	/// </summary>
	private float timeUp;
	private float timeDown;
	private float Maxtransform;
}
