/*
 * Slides a smoke sprite left at 500 units per second and fades it out in steps, destroying its
 * object once the fade is done.
 */
using UnityEngine;

public class HeroSmokeController : MonoBehaviour {
	private float alpha;
	private tk2dBaseSprite sprite;
	private float alphaDelta;
	private bool live;

	void Awake() {
		sprite = GetComponent<tk2dBaseSprite>();
	}

	public void OnSpawned() {
		alpha = 200;
		live = true;
	}

	void Update () {
		transform.Translate(Vector3.left * Time.deltaTime * 500f, Space.Self);
		alphaDelta += Time.deltaTime;
		if (alphaDelta > 0.102f) {
			alphaDelta = 0f;
			// Starting from the 200 set in OnSpawned, alpha reaches 0 after 20 steps and goes
			// negative on the 21st, about 2.1 seconds in, which destroys the object.
			alpha -= 10f;
			if (alpha >= 0f) {
				sprite.color = new Color(1f, 1f, 1f, alpha / 255f);
			} else {
				live = false;
				Destroy (gameObject);
			}			
		}
	}
}
