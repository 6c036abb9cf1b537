/*
 * Trigger on the hero that reports a crash, with the enemy's id, to the hero controller when an
 * enemy's "car" collider enters.
 */
using UnityEngine;

public class HeroColliderController : MonoBehaviour
{
	
	private HeroCarController heroController;
	
	
	void Start () {
	
		heroController = GameObject.Find("hero").GetComponent<HeroCarController>();

	}
	
	void OnTriggerEnter2D(Collider2D other) {
		
		Debug.Log("[OnTriggerEnter2D]  collision -> " + other.gameObject.name);
		
		if (other.gameObject.name == "car") {
			
			GameObject car = other.gameObject.transform.parent.gameObject;
			
			EnemyController enemy = car.GetComponent<EnemyController>();
			if(enemy != null) {
				heroController.Crash(enemy.id);
			}
		}
	}
}
