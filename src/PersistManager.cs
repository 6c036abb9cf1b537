/*
 * Keeps the best score in PlayerPrefs under "best_points", raises it only for a higher value, and
 * mirrors it into GameController.BEST_POINTS.
 */
using UnityEngine;

public class PersistManager
{

	public static int GetBestPoints(){
		return PlayerPrefs.GetInt("best_points",0);
	}

	public static void SetBestPoints(int newBestPoints){

		int currentBestPoints = PersistManager.GetBestPoints();

		if(newBestPoints > currentBestPoints) {

			PlayerPrefs.SetInt("best_points",newBestPoints);
			PlayerPrefs.Save();

			GameController.BEST_POINTS = newBestPoints;
		}
	}
	
}
