/*
 * Drifts a sprite in a random direction at a random speed while fading it out in steps, then
 * destroys its object.
 */
using System;
using UnityEngine;

public class StarParticle : MonoBehaviour
{
	// Alpha
	private float alpha;

	// TK2D Sprite
	private tk2dBaseSprite sprite;
	
	private float rotateAngle;
	
	private float speed;
	
	private Vector3 direction;

	private float alphaDelta;

	private bool live;
	
	private void Awake ()
	{
		sprite = GetComponent<tk2dBaseSprite>();
	}

	private void Start ()
	{
        OnSpawned();
	}

    public void OnSpawned()
    {
        alpha = 255f;
		live = true;
		
		rotateAngle = UnityEngine.Random.Range(5,15);
        rotateAngle = GameUtils.RandBool() ? rotateAngle : -rotateAngle;

		speed = UnityEngine.Random.Range(100,150); 
		
		// Rotating Vector3.down about the z axis by -180 to 179 degrees gives a random unit
		// direction in the XY plane.
		direction = Quaternion.AngleAxis(UnityEngine.Random.Range(-180, 180), 
		    Vector3.forward) * Vector3.down;
    }
	
	private void Update ()
	{
        if (!live)
        {
            return;
        }

		transform.Translate(direction * speed * Time.deltaTime, Space.World);
		
		alphaDelta += Time.deltaTime;
		// Alpha drops by 10 every 0.05 seconds: 25 steps still show (the last at alpha 5), and the
		// 26th reaches -5 and destroys the object, after roughly 1.3 seconds.
		if (alphaDelta > 0.05f)
		{
			alphaDelta = 0f;
			
			alpha -= 10f;
			if (alpha >= 0f)
			{
				sprite.color = new Color(1f, 1f, 1f, alpha / 255f);
			}
		    else
		    {
                live = false;
				GameObject.Destroy(gameObject);
		    }
		}
	}
}
