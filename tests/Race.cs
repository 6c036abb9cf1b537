using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test opens the scene as the start does, in what a fresh program would hold: the game's
/// counters at 0, prefs in an empty file of its own, and all that is printed caught.
/// </summary>
public abstract class Race {

	private readonly StringWriter output = new StringWriter();

	protected Race () {
		Console.SetOut(output);
		PlayerPrefs.PATH = Path.GetTempFileName();
		GameController.GAME_POINTS = 0;
		GameController.SHOW_INTERSTITIAL_INDEX = 0;
		GameController.REQUEST_INTERSTITIAL_INDEX = 0;
		Engine.QUIT = false;
		UnityEngine.Random.InitState(7);
		Program.Open();
	}

	protected string Printed { get { return output.ToString(); } }

	protected static void Play (params string[] commands) {
		foreach(string command in commands) {
			Program.Command(command);
		}
	}

	protected string Show () {
		output.GetStringBuilder().Clear();
		Play("show");
		return Printed;
	}

	protected static GameObject Find (string name) {
		return GameObject.Find(name);
	}

	protected static EnemyController Enemy (int id) {
		return Find("enemy_0" + id).GetComponent<EnemyController>();
	}

	protected static Transform Car (int id) {
		return GameUtils.FindChild(Enemy(id).gameObject, "car").transform;
	}

	/// <summary>
	/// Puts enemy id's car on the hero's collider of that name for one frame, then back where it was.
	/// </summary>
	protected static void Hit (int id, string collider) {
		Transform enemy = Enemy(id).transform;
		Vector3 was = enemy.position;
		enemy.position = was + (Find(collider).transform.position - Car(id).position);
		Engine.Step();
		enemy.position = was;
		Engine.Step();
	}

	/// <summary>
	/// Starts a race with these points and drives enemy 1 into the hero.
	/// </summary>
	protected static void CrashWith (int points) {
		GameController.GAME_POINTS = points;
		Play("start", "wait 0.2");
		Hit(1, "hero_up_car");
	}
}
