/*
 * Awards a delayed bonus point through the game controller whenever a collider named "car"
 * belonging to an enemy enters this trigger.
 */
using UnityEngine;

public class BonusPointColliderController : MonoBehaviour
{
	
	private GameController gameController;
	
	void Start () {
		gameController = GameObject.Find("game_manager").GetComponent<GameController>();
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		
		if (other.gameObject.name == "car") {
			
			// The collider sits on the enemy's "car" child, so the EnemyController is looked up on
			// its parent.
			GameObject car = other.gameObject.transform.parent.gameObject;
			
			EnemyController enemy = car.GetComponent<EnemyController>();
			if(enemy != null) {
                gameController.ScoreBonusPoints();
			}
		}
	}
}
