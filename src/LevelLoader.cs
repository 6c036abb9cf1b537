/*
 * Loads scenes by name, either appending "_ML" or using the name as given.
 */
using UnityEngine;

public class LevelLoader
{

	public static void LoadLevel (string levelName) {
		
		levelName = levelName + "_ML";
		Application.LoadLevel(levelName);
	}
	
	public static void LoadLevelByRawName (string levelName) {
		Application.LoadLevel(levelName);
	}

}
