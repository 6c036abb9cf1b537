/*
 * Drives one enemy car around the track loop. It moves along its local right axis, swings around
 * the right or left anchor once it passes it, and at the start of each turn may slide its "car"
 * child between local y -20 and 20. For grouped enemies the lane choice is shared: enemy 1 draws
 * it into the static GROUPED_CHANGE_LANE, and enemies 2 and 3 copy whatever value is stored there
 * when they reach a turn; ungrouped enemies draw their own. GameController starts, stops, resets,
 * slows and crashes each enemy through the public methods.
 */
using System;
using System.Collections;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
	
	public int id;
	
	private bool _grouped;
	/// <summary>
	/// Static, so one value is shared by all enemies; only enemy 1 writes it.
	/// </summary>
	public static bool GROUPED_CHANGE_LANE;
	
	private GameObject car;
	
	private ObjectState state;
	public float speed;
	public bool slowingDown;
	
	private Lane lane;
	private bool changeLane;
	
	
	private GameController gameController;
	
	public GameObject explosionPrefab;
	private GameObject explosion;
	
	private float changeLaneSpeed = GameController.ENEMY_CHANGE_LANE_SPEED;
	
	/// <summary>
	/// Starts true, so the car stays still until StartEnemy or ResetEnemy clears it.
	/// </summary>
	private bool stopped = true;
	
	/// <summary>
	/// The CHANGING values mark a lane slide in progress; UP and DOWN are the resting lanes.
	/// </summary>
	public enum Lane {UP, CHANGING_DOWN,CHANGING_UP, DOWN};
	public enum ObjectState { LINE, RIGHT, LEFT };
	
	public bool Grouped { 
		get { return _grouped; }
		set { _grouped = value; }
	}
	
	void Awake () {
		
		gameController = GameObject.Find("game_manager").GetComponent<GameController>();
		
		state = ObjectState.LINE;
		lane = Lane.UP;
		
		_grouped = true;
		
		// This child carries the collider named "car" that the trigger scripts test for, and it is
		// the part that slides between lanes.
		car = GameUtils.FindChild(this.gameObject,"car");
		speed = GameController.START_VEHICLE_SPEED;
	}

	void Start () {
		
	}
	
	public void ResetEnemy(){
		
		_grouped = true;
		
		state = ObjectState.LINE;
		
		speed = GameController.START_VEHICLE_SPEED;
		
		slowingDown = false;

		lane = Lane.UP;
		changeLane = false;
		
		car.SetActive(true);
		car.transform.localPosition = new Vector3(0,-20,0);
		
		stopped = false;

		// The id picks the starting slot on the same row; an id other than 1 to 3 keeps its
		// current transform.
		if(id == 1) {
			this.transform.localPosition = new Vector3(484+70,88,0);
			this.transform.localEulerAngles = new Vector3(0,0,0);
		} else if(id == 2) {
			this.transform.localPosition = new Vector3(394+80,88,0);
			this.transform.localEulerAngles = new Vector3(0,0,0);
		} else if(id == 3) {
			this.transform.localPosition = new Vector3(354+40,88,0);
			this.transform.localEulerAngles = new Vector3(0,0,0);
		}
	}
	
	void FixedUpdate () {
		
		if(stopped) {
			return;
		}
	
		// Sampled before this step's movement, so every state check below uses the position from
		// the start of the step.
		float currPosX = this.transform.position.x;

		/* MOVE RIGHT */
		
		if(state == ObjectState.LINE) {
			this.transform.Translate(Vector3.right * speed * Time.deltaTime,Space.Self);
        }
		
		// Should turn RIGHT
		if(state == ObjectState.LINE && currPosX >= GameController.ANCHOR_RIGHT_POS.x) {

            state = ObjectState.RIGHT;
            TriggerChangeLane();

		}
		
		// RIGHT turn
		if(state == ObjectState.RIGHT) {

            // The rotation rate in degrees per second is a third of the linear speed, so at 400
            // the car turns at about 133.3 degrees per second.
            this.transform.RotateAround(GameController.ANCHOR_RIGHT_POS, Vector3.forward, speed * (1.0f/3.0f) * Time.deltaTime);
		}
		
		// Once the car has swung back to or past the anchor's x, the turn ends and the heading
		// snaps to 180 degrees, so local right now points toward -x.
		if (state == ObjectState.RIGHT && currPosX <= GameController.ANCHOR_RIGHT_POS.x) {

			state = ObjectState.LINE;
			this.transform.eulerAngles = new Vector3(0,0,180);

		}

		
		/* MOVE LEFT */

		// Should turn LEFT
		if(state == ObjectState.LINE && currPosX <= GameController.ANCHOR_LEFT_POS.x) {

            state = ObjectState.LEFT;
            TriggerChangeLane();

		}
		
		// LEFT turn
		if(state == ObjectState.LEFT) {
            this.transform.RotateAround(GameController.ANCHOR_LEFT_POS, Vector3.forward, speed * (1.0f/3.0f) * Time.deltaTime);
		}
		
		// The mirror image of the right turn: the heading snaps back to 0 so the car moves toward
		// +x again.
		if (state == ObjectState.LEFT && currPosX >= GameController.ANCHOR_LEFT_POS.x) {

			state = ObjectState.LINE;
			this.transform.eulerAngles = new Vector3(0,0,0);

		}
		
		//** CHANGE LANE *//
		
		if(changeLane) {

			// On the first step of a change, the resting lane becomes the matching CHANGING state.
			if(lane == Lane.UP) {
				lane = Lane.CHANGING_DOWN;
			} else if(lane == Lane.DOWN) {
				lane = Lane.CHANGING_UP;
			} 
			
			if(lane == Lane.CHANGING_DOWN) {
				
				car.transform.Translate(Vector3.up * changeLaneSpeed * Time.deltaTime,Space.Self);
				
				// The overshoot is clamped to exactly 20, so repeated changes keep returning to
				// the same two offsets.
				if(car.transform.localPosition.y >= 20) {
					car.transform.localPosition = new Vector3(car.transform.localPosition.x,20,car.transform.localPosition.z);
					lane = Lane.DOWN;
					changeLane = false;
				}
				
			} else if(lane == Lane.CHANGING_UP) {
				
				car.transform.Translate(Vector3.down * changeLaneSpeed * Time.deltaTime,Space.Self);
				
				if(car.transform.localPosition.y <= -20) {
					car.transform.localPosition = new Vector3(car.transform.localPosition.x,-20,car.transform.localPosition.z);
					lane = Lane.UP;
					changeLane = false;
				}
				
			}
			
		}

		//*** change lane //
	}
	
	/// <summary>
	/// Called once per turn start. Enemy 1 draws and publishes the grouped choice; enemies 2 and 3
	/// only read it while grouped.
	/// </summary>
	private void TriggerChangeLane () {

		if(id == 1) {
			if(_grouped) {
				GROUPED_CHANGE_LANE = GameController.ChangeLaneByGroup();
				changeLane = GROUPED_CHANGE_LANE;
			} else {
				changeLane = GameUtils.RandBool();
			}

		} 
		if(id == 2) {

			if(_grouped) {
				changeLane = GROUPED_CHANGE_LANE;
			} else {
				changeLane = GameUtils.RandBool();
			}

		} 
		if(id == 3) {

			if(_grouped) {
				changeLane = GROUPED_CHANGE_LANE;
			} else {
				changeLane = GameUtils.RandBool();
			}
		}
	}

	public void SlowDown() {
		slowingDown = true;
		StartCoroutine(SlowDownTimer(300));
	}
	
	/// <summary>
	/// Every 0.2 s the speed drops by 10 until it is no longer above the threshold. For example,
	/// from 430 it takes 13 steps (2.6 s) to reach 300. While slowingDown is true, IncrementSpeed
	/// does not overwrite this enemy's speed.
	/// </summary>
	IEnumerator SlowDownTimer(float thresholdSpeed) {
		
		bool go = (speed > thresholdSpeed);
		
		while(go) {
			yield return new WaitForSeconds(0.2f);
			
			speed = speed - 10;
			
			go = (speed > thresholdSpeed);
			
			if(GameController.GAME_STATE == GameController.GameState.GAME_OVER) {
				speed = GameController.START_VEHICLE_SPEED;
				go = false;
				slowingDown = false;
				break;
			}
		}
		
        // After slowing, a car still in play jumps back to the current shared speed.
        if(GameController.GAME_STATE == GameController.GameState.PLAY) {
		    speed = GameController.VEHICLE_SPEED;
        }
		
		slowingDown = false;
    }

	public void StopEnemy() {
		stopped = true;
	}

	public void StartEnemy() {
		stopped = false;
	}
	
	/// <summary>
	/// Stops the car, spawns an explosion at its position and hides the "car" child, collider
	/// included; ResetEnemy reactivates it.
	/// </summary>
	public void Crash() {

        StopEnemy();
        Explode();

		car.SetActive(false);


	}
	
	private void Explode () {
		explosion = UnityEngine.Object.Instantiate(explosionPrefab, this.gameObject.transform.position, Quaternion.identity) as GameObject;
	}
	

}
