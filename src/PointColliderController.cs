/*
 * Awards a regular point when an enemy's "car" collider passes this trigger, also playing a stage
 * sound and raising the speed.
 */
using UnityEngine;

public class PointColliderController : MonoBehaviour
{

	private GameController gameController;
	
	void Start () {

		gameController = GameObject.Find("game_manager").GetComponent<GameController>();
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		
		if (other.gameObject.name == "car") {

			GameObject car = other.gameObject.transform.parent.gameObject;

			EnemyController enemy = car.GetComponent<EnemyController>();
			if(enemy != null) {
				if(enemy.id == 1) {
					gameController.ScorePoints();
					MusicManager.GetInstance().PlaySound("stage01");
					gameController.IncrementSpeed();
				} else if (enemy.id == 2) {
					// Enemy 2 counts only after the first ungroup (index above 0) and enemy 3 only
					// after the second, so grouped followers add nothing.
					if(GameController.UNGROUP_INDEX > 0) {
						gameController.ScorePoints();
						MusicManager.GetInstance().PlaySound("stage02");
						gameController.IncrementSpeed();	
					}
				} else if (enemy.id == 3) {
					if(GameController.UNGROUP_INDEX > 1) {
						gameController.ScorePoints();
						MusicManager.GetInstance().PlaySound("stage03");
						gameController.IncrementSpeed();
					}
				}
			}
		}
	}
}
