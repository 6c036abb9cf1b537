// Stand-in for the ad service, which can't be had here: it shows no ad and prints what it would do.
using UnityEngine;

public class IntersitialManager {
	private static IntersitialManager INSTANCE = new IntersitialManager();

	public static IntersitialManager GetInstance () {
		return INSTANCE;
	}

	public void ShowInterstial (string placement) {
		Debug.Log("[ad] interstitial shown");
	}

	public void RequestInterstial () {
		Debug.Log("[ad] interstitial requested");
	}
}

public class AdManager {
	public static void HideAd (bool hide) {
		Debug.Log(hide ? "[ad] banner hidden" : "[ad] banner shown");
	}
}
