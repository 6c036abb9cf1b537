/*
 * Central game manager. Awake caches the turn anchors, the hero, three enemies and the UI objects,
 * and SetGameState switches between INTRO, PLAY and GAME_OVER by toggling that UI. Collider
 * scripts report points through ScorePoints or ScoreBonusPoints; every multiple of five advances
 * UNGROUP_INDEX, which loosens the enemy group, and IncrementSpeed raises the speed. Crash stops
 * the enemies, decides on an interstitial, records a new best score and ends the round.
 * RestartGame resets the shared statics and, after a short delay, the cars. Most state is static
 * so the car scripts can read it directly.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameController : MonoBehaviour {

    /// <summary>
    /// World positions the cars turn around, filled in Awake and read by both car controllers every
    /// physics step.
    /// </summary>
    public static Vector3 ANCHOR_RIGHT_POS;
    public static Vector3 ANCHOR_LEFT_POS;
    public static Vector3 ANCHOR_CENTER_POS;
	
	private HeroCarController hero;
	private EnemyController enemy01;
	private EnemyController enemy02;
	private EnemyController enemy03;
	
	public static int GAME_POINTS;
    public static int BEST_POINTS;
	
	private GameObject introText;
	private GameObject startControls;
	private GameObject restartControls;
	private GameObject pointsControls;
	
	private PointsController pointsController;
	
	/// <summary>
	/// 0 means all enemies are grouped, 1 means enemy 1 is ungrouped and 2 means all are ungrouped;
	/// TriggerUngroup then sets it to 100. PointColliderController tests it to let enemies 2 and 3
	/// score.
	/// </summary>
	public static int UNGROUP_INDEX;
	
	public static string ANDROID_RATE_APP_LINK = "market://details?id=com.example.dgc";
	public static string FAN_PAGE_LINK = "http://www.facebook.com/ExampleGamesStudio";
	
	
	public static bool INTERSTITIAL_ENABLED = true;

	public static float START_VEHICLE_SPEED = 400f;
	/// <summary>
	/// The current speed of the hero, copied onto enemies by IncrementSpeed.
	/// </summary>
	public static float VEHICLE_SPEED = START_VEHICLE_SPEED;
	public static float ENEMY_CHANGE_LANE_SPEED = 80f;
	
	public static GameState GAME_STATE;
	
	public enum GameState { INTRO, PLAY, GAME_OVER};

	public GameObject starParticlePrefab;

	/// <summary>
	/// Counters that space out interstitial shows on crash and interstitial requests on restart.
	/// </summary>
	public static int SHOW_INTERSTITIAL_INDEX;
	public static int REQUEST_INTERSTITIAL_INDEX;

	
	void Awake () {

		GameObject anchorRight = GameObject.Find("anchor_right");
		ANCHOR_RIGHT_POS = anchorRight.transform.position;
		Debug.Log("ANCHOR_RIGHT_POS -> " + ANCHOR_RIGHT_POS);
		
		GameObject anchorLeft = GameObject.Find("anchor_left");
		ANCHOR_LEFT_POS = anchorLeft.transform.position;
		Debug.Log("ANCHOR_LEFT_POS -> " + ANCHOR_LEFT_POS);

		GameObject anchorCenter = GameObject.Find("anchor_center");
		ANCHOR_CENTER_POS = anchorCenter.transform.position;
		Debug.Log("ANCHOR_CENTER_POS -> " + ANCHOR_CENTER_POS);

		hero = GameObject.Find("hero").GetComponent<HeroCarController>();
		enemy01 = GameObject.Find("enemy_01").GetComponent<EnemyController>();
		enemy02 = GameObject.Find("enemy_02").GetComponent<EnemyController>();
		enemy03 = GameObject.Find("enemy_03").GetComponent<EnemyController>();
		
		introText = GameObject.Find("intro_text");
		startControls = GameObject.Find("start");
		restartControls = GameObject.Find("restart");
		pointsControls = GameObject.Find("points");
		
		pointsController = pointsControls.GetComponent<PointsController>();
        
		BEST_POINTS = PersistManager.GetBestPoints();

		// Statics keep their values across scene loads, so they are reset here explicitly.
		VEHICLE_SPEED = START_VEHICLE_SPEED;

		UNGROUP_INDEX = 0;
	}
	
	void Start () {
		SetGameState(GameState.INTRO);

		IntersitialManager.GetInstance().ShowInterstial(string.Empty);
		AdManager.HideAd(true);
    }
	
	/// <summary>
	/// Toggles the UI for the new state, then stores it in GAME_STATE, which the cars and the bonus
	/// check read.
	/// </summary>
	public void SetGameState (GameState state) {
		
		if(state == GameState.INTRO) {
			
			introText.SetActive(true);
			startControls.SetActive(true);
			restartControls.SetActive(false);
			
			pointsController.HidePoints();
			
		} else if (state == GameState.PLAY) {
			
			introText.SetActive(false);
			startControls.SetActive(false);
			restartControls.SetActive(false);
			
			pointsController.ShowGamePointsOnPlayStart();
			
		} else if (state == GameState.GAME_OVER) {
			
			introText.SetActive(false);
			startControls.SetActive(false);
			restartControls.SetActive(true);
			
			pointsController.ShowBestPoints();
		}
		
		GAME_STATE = state;
	}
	
	public void StartGame () {
		this.SetGameState(GameState.PLAY);
		
		MusicManager.GetInstance().PlaySound("start_race");
		
		// The cars are released 0.1 s after the state switches to PLAY.
		StartCoroutine(StartGameDelayed());

		AdManager.HideAd(true);
	}
	
	private IEnumerator StartGameDelayed() {
		
		yield return new WaitForSeconds(0.1f);
        
		hero.StartHero();
		enemy01.StartEnemy();
		enemy02.StartEnemy();
		enemy03.StartEnemy();
	}
	
	public void RestartGame(){
		
		VEHICLE_SPEED = START_VEHICLE_SPEED;
		UNGROUP_INDEX = 0;
		
		GameController.GAME_POINTS = 0;
		pointsController.UpdateGamePoints();
		pointsController.HidePoints();
		
		this.SetGameState(GameState.PLAY);
		
		MusicManager.GetInstance().PlaySound("start_race");


		// Counts restarts; on every third one (1, 2, 3) the counter returns to 0 and an
		// interstitial is requested.
		REQUEST_INTERSTITIAL_INDEX ++;

		if(REQUEST_INTERSTITIAL_INDEX == 3) {
			REQUEST_INTERSTITIAL_INDEX = 0;
			IntersitialManager.GetInstance().RequestInterstial();
		}

		StartCoroutine(RestartGameDelayed());

		AdManager.HideAd(true);
	}
	
	/// <summary>
	/// The cars are repositioned and restarted 0.1 s after the restart.
	/// </summary>
	private IEnumerator RestartGameDelayed(){
		
		yield return new WaitForSeconds(0.1f);
        
		hero.ResetHero();
		enemy01.ResetEnemy();
		enemy02.ResetEnemy();
		enemy03.ResetEnemy();
		
	}
	
	public static bool ChangeLaneByGroup() {
		return GameUtils.RandBool();
	}

	/// <summary>
	/// At index 1, enemies 2 and 3 slow down and enemy 1 starts choosing lanes on its own. At index
	/// 2, enemy 3 slows, enemies 2 and 3 ungroup, and the index jumps to 100 so later checks stop
	/// early.
	/// </summary>
	public void TriggerUngroup() {
		
		Debug.Log("[TriggerUngroup] UNGROUP_INDEX -> " + UNGROUP_INDEX);
		
		if(UNGROUP_INDEX > 2) {
			return;
		}

		if(UNGROUP_INDEX == 1) {
            enemy03.SlowDown();
            enemy02.SlowDown();
            MusicManager.GetInstance().PlaySound("whoosh_car");
			
			enemy01.Grouped = false;


		} else if (UNGROUP_INDEX == 2) {
            enemy03.SlowDown();
			
			enemy02.Grouped = false;
            enemy03.Grouped = false;
			
			UNGROUP_INDEX = 100;
		}
		
	}
	
	/// <summary>
	/// The matching enemy explodes and the other two only stop; an id outside 1 to 3 stops none of
	/// them.
	/// </summary>
	public void Crash (int enemyId){
		
		MusicManager.GetInstance().PlaySound("crash2");
		
        if(enemyId == 1) {
            enemy01.Crash();
			enemy02.StopEnemy();
            enemy03.StopEnemy();
        } else if(enemyId == 2) {
            enemy01.StopEnemy();
            enemy02.Crash();
            enemy03.StopEnemy();
        } else if(enemyId == 3) {
            enemy01.StopEnemy();
            enemy02.StopEnemy();
            enemy03.Crash();
        }

		// With 5 or more points an interstitial is shown on every crash; below that, on every
		// second crash, and otherwise HideAd is called with false.
		if(GAME_POINTS >= 5) {
			IntersitialManager.GetInstance().ShowInterstial(string.Empty);
		} else {
			SHOW_INTERSTITIAL_INDEX ++;

			if(SHOW_INTERSTITIAL_INDEX == 2) {
				IntersitialManager.GetInstance().ShowInterstial(string.Empty);
				SHOW_INTERSTITIAL_INDEX = 0;
			} else {
				AdManager.HideAd(false);
			}
		}
        
        // The comparison runs before SetBestPoints, which would otherwise already have raised the
        // stored best.
        if(GameController.GAME_POINTS > PersistManager.GetBestPoints()) {
            pointsController.ShowNewRecord();
            StartCoroutine(PlayFanfare());
            SpawnStars();
        }
        PersistManager.SetBestPoints(GameController.GAME_POINTS);
        
		SetGameState(GameState.GAME_OVER);
		
		
	}

    private IEnumerator PlayFanfare() {
        yield return new WaitForSeconds(0.2f);
        MusicManager.GetInstance().PlaySound("level_completed");
    }

    private void SpawnStars() {

        GameObject newRecord = GameObject.Find("new_record");
        
        StartCoroutine(SpawnStarsTimer(newRecord.transform.localPosition,newRecord.transform,20));
    }

    /// <summary>
    /// Spawns num stars 0.02 s apart (20 stars take about 0.4 s), each parented under the record
    /// label at local z -2.
    /// </summary>
    private IEnumerator SpawnStarsTimer (Vector3 pos, Transform t, int num) {

        for(int i = 0; i < num; i ++) {

            GameObject star = UnityEngine.Object.Instantiate(starParticlePrefab,pos,Quaternion.identity) as GameObject;
            star.transform.parent = t;
            star.transform.localPosition = new Vector3(0,0,-2);

            yield return new WaitForSeconds(0.02f);
        }
		
    }
    
	
	public void ScorePoints () {

		GameController.GAME_POINTS ++;
		Debug.Log("POINTS -> " + GameController.GAME_POINTS);
		
		this.CheckUngroup();
		pointsController.UpdateGamePoints();

	}
	
	public void ScoreBonusPoints() {
		StartCoroutine(CheckBonusPoints());
	}
	
	/// <summary>
	/// The point is granted 0.3 s later and only if the round is still in PLAY, so a crash inside
	/// that window cancels it.
	/// </summary>
	IEnumerator CheckBonusPoints() {
		
		yield return new WaitForSeconds(0.3f);
		
		if(GAME_STATE == GameState.PLAY) {
		
			GameController.GAME_POINTS ++;
			Debug.Log("BONUS POINTS (good + 1) -> " + GameController.GAME_POINTS);
			
			this.CheckUngroup();
			pointsController.UpdateGamePoints();
			
			pointsController.ShowFlyingPoints();
			
			MusicManager.GetInstance().PlaySound("good_plus_one2");
		}
	}

	/// <summary>
	/// Acts on multiples of five: 5 points set the index to 1, and 10 points set it to 2, after
	/// which TriggerUngroup moves it to 100 and this returns early.
	/// </summary>
	private void CheckUngroup () {

        if(UNGROUP_INDEX > 2) {
            return;
        }

		if((GameController.GAME_POINTS % 5) == 0) {

            Debug.Log("[CheckUngroup] About to ungroup -> " + GameController.GAME_POINTS);

            UNGROUP_INDEX ++;

			this.TriggerUngroup();
		}
	}

	/// <summary>
	/// Adds 3 per scored point once there are at least 4 points; the callers score first, so the
	/// fourth point gives 403. A slowing enemy skips the update and picks up the shared speed when
	/// its slowdown ends.
	/// </summary>
	public void IncrementSpeed(){

		// Start increment speed first 4 points
		if(GameController.GAME_POINTS < 4) {
			return;
		}

		GameController.VEHICLE_SPEED += 3.0f;

		if(!enemy01.slowingDown) {
        	enemy01.speed = GameController.VEHICLE_SPEED;
		}
		
		if(!enemy02.slowingDown) {
        	enemy02.speed = GameController.VEHICLE_SPEED;
		}
		
		if(!enemy03.slowingDown) {
        	enemy03.speed = GameController.VEHICLE_SPEED;
		}

		Debug.Log("[IncrementSpeed] VEHICLE_SPEED -> " + GameController.VEHICLE_SPEED);
		
	}

	public void RateGame() {
		Application.OpenURL(ANDROID_RATE_APP_LINK);        
	}

	public void LikeUs() {
		Application.OpenURL(FAN_PAGE_LINK);       
	}

	/// <summary>
	/// The Escape key quits the application.
	/// </summary>
	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) { 
			Debug.Log("About to quit ...");
            Application.Quit();
		}
    }

	public void Exit() {           
		Debug.Log("About to quit ...");
            Application.Quit();
	}
	
}
