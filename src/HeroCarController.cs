/*
 * Moves the player's car around the same loop as the enemies at the shared VEHICLE_SPEED, turning
 * around the right and left anchors, and spawns a smoke puff about every 0.1 s while moving.
 * During PLAY, a Fire1 press flips which of two child cars is shown and moves the bonus-point
 * collider to match. Crash, called from the hero's collider, stops the car, hands the enemy id to
 * GameController and spawns an explosion.
 */
using System;
using UnityEngine;

public class HeroCarController : MonoBehaviour
{
	
	/// <summary>
	/// Static, so a single hero's turn state is shared; Awake and ResetHero set it back to LINE.
	/// </summary>
	public static ObjectState OBJECT_STATE;
	
	private GameObject heroUp;
	private GameObject heroDown;
	
	private bool activeHeroFlag;
	
	private GameController gameController;
	
	public GameObject explosionPrefab;
	private GameObject explosion;
	
	private GameObject bonusPointCollider;
	
	public GameObject smokePrefab;
	
	private float smokeDelta;
	
	private float changeLaneSpeed = GameController.ENEMY_CHANGE_LANE_SPEED;
	
	public enum ObjectState { LINE, RIGHT, LEFT };
	
	/// <summary>
	/// Starts true; the hero moves only after StartHero or ResetHero.
	/// </summary>
	private bool stopped = true;
	
	void Awake () {
		OBJECT_STATE = ObjectState.LINE;
		
		heroUp = GameUtils.FindChild(this.gameObject,"hero_up_car");
		heroDown = GameUtils.FindChild(this.gameObject,"hero_down_car");
		bonusPointCollider = GameUtils.FindChild(this.gameObject,"bonus_point_collider");
		
		gameController = GameObject.Find("game_manager").GetComponent<GameController>();
		
		activeHeroFlag = true;
		SetActiveCar(activeHeroFlag);
	}
	
	public void ResetHero(){
		// The starting pose has a heading of 180 degrees, so local right points toward -x.
		this.transform.position = new Vector3(332,86,100);
		this.transform.eulerAngles = new Vector3(0,0,180);
		
		stopped = false;
		
		OBJECT_STATE = ObjectState.LINE;
		activeHeroFlag = true;
		SetActiveCar(activeHeroFlag);
	}

	/// <summary>
	/// Both cars are hidden first so exactly one ends up active. The bonus collider moves to local
	/// y 20 for the up car and -20 for the down car.
	/// </summary>
	public void SetActiveCar (bool up) {

        heroUp.SetActive(false);
        heroDown.SetActive(false);

		if (up) {

            heroUp.SetActive(true);

			bonusPointCollider.transform.localPosition = new Vector3(35, 20, 0);
            
		} else {
            
            heroDown.SetActive(true);

			bonusPointCollider.transform.localPosition = new Vector3(35, -20, 0);
            
		}
		
	}
	
	void FixedUpdate () {

		if(stopped) {
			return;
		}
	
		// Time accumulates until it exceeds 0.1 s; the counter then resets to 0 and drops any
		// overshoot.
		smokeDelta += Time.deltaTime;
		if(GameUtils.TimeHasCome(smokeDelta, 0.1f)) {
			smokeDelta = 0;
			GameObject smoke = UnityEngine.Object.Instantiate(smokePrefab, this.transform.position, this.transform.rotation) as GameObject;
			smoke.GetComponent<HeroSmokeController>().OnSpawned();
		}
		
		float currPosX = this.transform.position.x;
		
		/* MOVE RIGHT */
		
		if(OBJECT_STATE == ObjectState.LINE) {
			this.transform.Translate(Vector3.right * GameController.VEHICLE_SPEED * Time.deltaTime,Space.Self);
		}
		
		// Should turn RIGHT 
		if(OBJECT_STATE == ObjectState.LINE && currPosX >= GameController.ANCHOR_RIGHT_POS.x) {
			
			OBJECT_STATE = ObjectState.RIGHT;
			
		}
		
		// RIGHT turn
		if(OBJECT_STATE == ObjectState.RIGHT) {
			// The rotation rate in degrees per second is a third of VEHICLE_SPEED.
			this.transform.RotateAround(GameController.ANCHOR_RIGHT_POS,Vector3.back,GameController.VEHICLE_SPEED * (1.0f/3.0f) * Time.deltaTime);
		}
		
		// The turn ends once the car is back at or left of the anchor's x, and the heading is set
		// to 180 degrees.
		if (OBJECT_STATE == ObjectState.RIGHT && currPosX <= GameController.ANCHOR_RIGHT_POS.x) {
			
			OBJECT_STATE = ObjectState.LINE;
			this.transform.eulerAngles = new Vector3(0,0,180);
			
		}
		
		
		/* MOVE LEFT */
		
		// Should turn LEFT
		if(OBJECT_STATE == ObjectState.LINE && currPosX <= GameController.ANCHOR_LEFT_POS.x) {
			
			OBJECT_STATE = ObjectState.LEFT;
			
		}
		
		// LEFT turn
		if(OBJECT_STATE == ObjectState.LEFT) {
			this.transform.RotateAround(GameController.ANCHOR_LEFT_POS,Vector3.back,GameController.VEHICLE_SPEED * (1.0f/3.0f) * Time.deltaTime);
		}
		
		if (OBJECT_STATE == ObjectState.LEFT && currPosX >= GameController.ANCHOR_LEFT_POS.x) {
			
			OBJECT_STATE = ObjectState.LINE;
			this.transform.eulerAngles = new Vector3(0,0,0);
			
		}
		
	}


	void Update() {
		// Lane flips are accepted only while the game is in PLAY.
		if(GameController.GAME_STATE == GameController.GameState.PLAY
           && Input.GetButtonDown("Fire1")) {

			activeHeroFlag = !activeHeroFlag;
			SetActiveCar(activeHeroFlag);
			
			MusicManager.GetInstance().PlaySound("lanechange0");
		}
	}

	public void StopHero() {
		stopped = true;
	}

    public void StartHero() {
        stopped = false;
    }
	
	public void Crash (int enemyId) {
		
		Debug.Log("Crash !!!");
		stopped = true;
		
		// GameController stops or crashes the enemies and ends the round before the hero explodes.
		gameController.Crash(enemyId);

        Explode();
		heroDown.SetActive(false);
		heroUp.SetActive(false);
	}
	
	private void Explode () {
		explosion = UnityEngine.Object.Instantiate(explosionPrefab, this.gameObject.transform.position, Quaternion.identity) as GameObject;
	}
	
}
