// The start: the host's part. It registers the game's scene, loads it and plays typed commands.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {

	/// <summary>
	/// QUIT is checked before each read, so after exit or escape the loop ends without waiting for
	/// another line.
	/// </summary>
	public static void Main () {
		Open();
		string line;
		while(!Engine.QUIT && (line = Console.ReadLine()) != null) {
			Command(line);
		}
	}

	public static void Open () {
		// Registered before the load, since Application.LoadLevel looks a name up in Engine.LEVELS
		// and loads nothing when the name is missing.
		Engine.LEVELS["race_ML"] = BuildScene;
		LevelLoader.LoadLevel("race");
	}

	public static void Command (string line) {
		// RemoveEmptyEntries lets runs of spaces pass and turns a blank line into an empty array,
		// which the switch sends to the help text.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		GameController game = GameObject.Find("game_manager").GetComponent<GameController>();
		switch(words.Length == 0 ? "" : words[0]) {
			case "start": Press("start", game.StartGame); break;
			case "restart": Press("restart", game.RestartGame); break;
			// A press shows to the game only in the frame after it, so one frame is run for the
			// tap to count.
			case "tap": Input.Press("Fire1"); Engine.Step(); break;
			case "escape": Input.Press("Escape"); Engine.Step(); break;
			case "rate": game.RateGame(); break;
			case "like": game.LikeUs(); break;
			case "exit": game.Exit(); break;
			// Runs whole 0.02 s frames, the seconds divided by 0.02 and rounded: wait 0.1 runs 5
			// frames, wait 1 runs 50.
			case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			case "show": Show(); break;
			default: Console.WriteLine("commands: start, restart, tap, escape, rate, like, exit, wait S, show"); break;
		}
	}

	private static void Press (string control, Action action) {
		// Find sees only objects active in the hierarchy, so a hidden button is reported and its
		// action is not run.
		if(GameObject.Find(control) == null) {
			Console.WriteLine(control + " is not on screen");
		} else {
			action();
		}
	}

	private static void Show () {
		Console.WriteLine("state " + GameController.GAME_STATE);
		foreach(string name in new[] { "intro_text", "start", "restart", "game_points", "best_points", "new_record", "flying_points" }) {
			GameObject text = GameObject.Find(name);
			if(text != null) {
				Console.WriteLine(name + ": " + text.GetComponent<tk2dTextMesh>().text);
			}
		}
		GameObject hero = GameObject.Find("hero");
		// The hero's state comes from which car child is active: up first, then down, and crashed
		// when neither is found.
		Console.WriteLine("hero " + hero.transform.position + (GameObject.Find("hero_up_car") != null ? " up" : GameObject.Find("hero_down_car") != null ? " down" : " crashed"));
		foreach(string name in new[] { "enemy_01", "enemy_02", "enemy_03" }) {
			GameObject enemy = GameObject.Find(name);
			GameObject car = GameUtils.FindChild(enemy, "car");
			// The car's local y gives its lane, -20 or 20, with values between while it changes; a
			// missing car child reads as crashed.
			Console.WriteLine(name + " " + enemy.transform.position + (car != null ? " lane " + car.transform.localPosition.y.ToString("F0", CultureInfo.InvariantCulture) : " crashed"));
		}
	}

	/// <summary>
	/// The scene: what the game finds by name, placed as ResetHero and ResetEnemy place it, and its prefabs.
	/// </summary>
	private static void BuildScene () {
		GameObject explosion = new GameObject("explosion");
		explosion.AddComponent<ExplosionController>();
		// 8 frames at 20 fps: the clip ends 0.4 s after Play.
		explosion.AddComponent<tk2dSpriteAnimator>().clip = new tk2dSpriteAnimationClip { fps = 20, frames = 8 };
		GameObject star = new GameObject("star");
		star.AddComponent<StarParticle>();
		star.AddComponent<tk2dBaseSprite>();
		GameObject smoke = new GameObject("smoke");
		smoke.AddComponent<HeroSmokeController>();
		smoke.AddComponent<tk2dBaseSprite>();
		// Engine.Prefab takes these out of the scene before Load wakes it, so their behaviours
		// never run; only copies made by Instantiate do.
		Engine.Prefab(explosion);
		Engine.Prefab(star);
		Engine.Prefab(smoke);

		Make("game_manager", null, 0, 0).AddComponent<GameController>().starParticlePrefab = star;
		Make("anchor_left", null, 160, 260);
		Make("anchor_right", null, 800, 260);
		Make("anchor_center", null, 480, 260);

		GameObject hero = Make("hero", null, 0, 0);
		hero.transform.position = new Vector3(332, 86, 100);
		// The 180° turn flips the children: hero_up_car at local y -20 sits at world (332, 106),
		// 20 above the hero, and point_collider at local x -30 sits at world x 362.
		hero.transform.eulerAngles = new Vector3(0, 0, 180);
		HeroCarController heroController = hero.AddComponent<HeroCarController>();
		heroController.explosionPrefab = explosion;
		heroController.smokePrefab = smoke;
		Car("hero_up_car", hero, -20).AddComponent<HeroColliderController>();
		Car("hero_down_car", hero, 20).AddComponent<HeroColliderController>();
		Collider("bonus_point_collider", hero, 35, 20, 12).AddComponent<BonusPointColliderController>();
		Collider("point_collider", hero, -30, 0, 14).AddComponent<PointColliderController>();

		// Start x 554, 474 and 394, all at y 88; each car child sits at local y -20.
		float[] startX = { 484 + 70, 394 + 80, 354 + 40 };
		for(int id = 1; id <= 3; id ++) {
			EnemyController enemy = Make("enemy_0" + id, null, startX[id - 1], 88).AddComponent<EnemyController>();
			enemy.id = id;
			enemy.explosionPrefab = explosion;
			Car("car", enemy.gameObject, -20);
		}

		Text("intro_text", null, "TAP TO CHANGE LANE, PASS THE CARS");
		Text("start", null, "START");
		Text("restart", null, "RESTART");
		GameObject points = Make("points", null, 480, 300);
		points.AddComponent<PointsController>();
		Text("game_points", points, "0");
		Text("best_points", points, "0");
		Text("new_record", points, "NEW RECORD");
		Text("flying_points", points, "+1");
	}

	/// <summary>
	/// The parent is set before the position, so x and y are relative to it; z is always 0.
	/// </summary>
	private static GameObject Make (string name, GameObject parent, float x, float y) {
		GameObject made = new GameObject(name);
		if(parent != null) {
			made.transform.parent = parent.transform;
		}
		made.transform.localPosition = new Vector3(x, y, 0);
		return made;
	}

	private static GameObject Collider (string name, GameObject parent, float x, float y, float radius) {
		GameObject made = Make(name, parent, x, y);
		made.AddComponent<CircleCollider2D>().radius = radius;
		return made;
	}

	private static GameObject Car (string name, GameObject parent, float y) {
		GameObject car = Collider(name, parent, 0, y, 12);
		car.AddComponent<tk2dBaseSprite>();
		return car;
	}

	private static void Text (string name, GameObject parent, string text) {
		Make(name, parent, 0, 0).AddComponent<tk2dTextMesh>().text = text;
	}
}
