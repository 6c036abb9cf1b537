/*
 * Plays the attached tk2d sprite animation on Start. When the clip completes, it invokes the
 * optional completion delegate and then destroys its own game object.
 */
using UnityEngine;

public class ExplosionController : MonoBehaviour
{
	
	private tk2dSpriteAnimator spriteAnimator;
	
	public delegate void SingleExplosionComplete();
	public SingleExplosionComplete singleExplosionComplete;
	
	private void Awake () {
		
		spriteAnimator = this.GetComponent<tk2dSpriteAnimator>();
		spriteAnimator.AnimationCompleted = ExplosionComplete;
		
	}
	
	public void Start() {
		spriteAnimator.Play();
	}
	
	private void ExplosionComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		
		if(singleExplosionComplete != null) {
			singleExplosionComplete.Invoke();
		}
        UnityEngine.Object.Destroy(this.gameObject);
    }


}
