/*
 * Plays a sound loaded by name from sounds/ in the resources on each call, through one lazily
 * created shared instance.
 */
using UnityEngine;

public class MusicManager
{

	private static MusicManager INSTANCE;

	public static MusicManager GetInstance () {
		if(INSTANCE == null) {
			INSTANCE = new MusicManager();
		}
		return INSTANCE;
	}

	public void PlaySound (string soundName) {
		AudioClip clip = Resources.Load("sounds/" + soundName) as AudioClip;
		AudioSource.PlayClipAtPoint(clip, Vector3.zero);
	}

}
