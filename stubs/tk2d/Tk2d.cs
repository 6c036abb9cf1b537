// Stand-in for 2D Toolkit (tk2d), which can't be had here: sprites and texts hold their colour and
// text, and the animator runs a clip's frames in game time; nothing is drawn.
using System;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {
	public Color color = new Color(1f, 1f, 1f, 1f);
}

public class tk2dTextMesh : MonoBehaviour {
	public string text;
	public Color color = new Color(1f, 1f, 1f, 1f);
}

public class tk2dSpriteAnimationClip {
	public float fps;
	public int frames;
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public tk2dSpriteAnimationClip clip;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	private bool playing;
	private float clipTime;

	public void Play () {
		playing = true;
		clipTime = 0f;
	}

	void Update () {
		if(!playing) {
			return;
		}
		clipTime += Time.deltaTime;
		if(clipTime * clip.fps >= clip.frames) {
			playing = false;
			if(AnimationCompleted != null) {
				AnimationCompleted(this, clip);
			}
		}
	}
}

/// <summary>
/// Empty: only ISpriteCollectionForceBuild names it.
/// </summary>
public class tk2dSpriteCollectionData {
}
