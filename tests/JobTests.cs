/*
 * Plays the race game through the scene that Program builds, driving it with the words
 * Program.Command reads, such as start, tap and wait S, at 0.02 s a frame. Each test checks one
 * job against game statics, positions from BuildScene's layout, Show's text and the [sound], [ad]
 * and [open] lines that the stubs print.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job of the race game, played through the scene that the start builds.
/// </summary>
public class JobTests : Race {

	[Fact]
	public void OpeningScreenShowsTheIntroAndTheBestScoreWithAnInterstitial () {
		PlayerPrefs.SetInt("best_points", 7);
		Program.Open();
		Assert.Contains("[ad] interstitial shown\n[ad] banner hidden\n", Printed);
		string screen = Show();
		Assert.Contains("intro_text: ", screen);
		Assert.Contains("start: START", screen);
		Assert.DoesNotContain("restart:", screen);
		// "points:" also matches game_points, best_points and flying_points, so this one check
		// shows that none of the three texts is on screen.
		Assert.DoesNotContain("points:", screen);
		Assert.DoesNotContain("new_record", screen);
		Assert.Equal(7, GameController.BEST_POINTS);
	}

	[Fact]
	public void StartPlaysAndMovesTheCarsAfterATenthOfASecond () {
		// wait 0.1 runs 5 frames and the built positions still hold after them, so the cars stand
		// for a moment after start; the 2 frames of wait 0.04 must then move them.
		Play("start", "wait 0.1");
		Assert.Equal(GameController.GameState.PLAY, GameController.GAME_STATE);
		Assert.Contains("[sound] sounds/start_race", Printed);
		Assert.Equal("(332.0, 86.0, 100.0)", Find("hero").transform.position.ToString());
		Assert.Equal("(554.0, 88.0, 0.0)", Enemy(1).transform.position.ToString());
		string screen = Show();
		Assert.Contains("game_points: 0", screen);
		Assert.DoesNotContain("start:", screen);
		Assert.DoesNotContain("intro_text", screen);
		Play("wait 0.04");
		Assert.True(Find("hero").transform.position.x < 332);
		Assert.True(Enemy(3).transform.position.x > 394);
	}

	[Fact]
	public void CarsLapTheCircuitInOppositeDirectionsAndTheHeroSmokes () {
		for(int id = 1; id <= 3; id ++) {
			// Switched-off objects are left out of the contact checks, so the laps run without a
			// crash.
			Car(id).gameObject.SetActive(false);
		}
		Play("start", "wait 0.3");
		GameObject puff = Find("smoke(Clone)");
		float puffX = puff.transform.position.x;
		Play("wait 1.2");
		Assert.True(puff.transform.position.x > puffX + 500);
		Assert.True(puff.GetComponent<tk2dBaseSprite>().color.a < 1f);
		Assert.True(Find("hero").transform.position.x < 160);
		Assert.True(Enemy(1).transform.position.x > 800);
		Play("wait 1.5");
		Assert.False(puff.activeInHierarchy);
		Assert.True(Find("hero").transform.position.y > 420);
		Assert.True(Enemy(1).transform.position.y > 420);
		// After 6 s in all, both cars are back within 20 units of where they started and at their
		// start angles, having gone round in opposite directions.
		Play("wait 3");
		Assert.InRange(Find("hero").transform.position.x, 312, 352);
		Assert.InRange(Find("hero").transform.position.y, 84, 90);
		Assert.Equal(180, Find("hero").transform.eulerAngles.z);
		Assert.InRange(Enemy(1).transform.position.x, 534, 574);
		Assert.InRange(Enemy(1).transform.position.y, 86, 92);
		Assert.Equal(0, Enemy(1).transform.eulerAngles.z);
	}

	[Fact]
	public void TapSwapsTheHeroLaneAndTheBonusCollider () {
		Play("start", "tap");
		Assert.Null(Find("hero_up_car"));
		Assert.NotNull(Find("hero_down_car"));
		Assert.Equal(-20, Find("bonus_point_collider").transform.localPosition.y);
		Assert.Contains("[sound] sounds/lanechange0", Printed);
		Play("tap");
		Assert.NotNull(Find("hero_up_car"));
		Assert.Equal(20, Find("bonus_point_collider").transform.localPosition.y);
	}

	[Fact]
	public void GroupedEnemiesChangeLaneTogetherAndUngroupedOnesAlone () {
		Play("start", "wait 0.1");
		// Stopping the hero and parking it on the centre anchor at (480, 260) keeps it off the
		// lanes while 30 s of lanes are sampled.
		Find("hero").GetComponent<HeroCarController>().StopHero();
		Find("hero").transform.position = GameController.ANCHOR_CENTER_POS;
		string[] grouped = Lanes(30);
		// A D shows that a lane change did happen; a run of U only would pass the slice checks
		// trivially.
		Assert.Contains("D", grouped[0]);
		// Over 300 letters each, enemy 2's string shifted by 2 samples (0.2 s) and enemy 3's
		// shifted by 4 must equal enemy 1's; each slice keeps 296 letters.
		Assert.Equal(grouped[0][..^4], grouped[1][2..^2]);
		Assert.Equal(grouped[0][..^4], grouped[2][4..]);
		for(int id = 1; id <= 3; id ++) {
			Enemy(id).Grouped = false;
		}
		string[] ungrouped = Lanes(30);
		Assert.NotEqual(ungrouped[0][..^4], ungrouped[1][2..^2]);
		Assert.NotEqual(ungrouped[1][..^4], ungrouped[2][2..^2]);
	}

	/// <summary>
	/// Each enemy's lane every 0.1 s: U at local y -20, D at +20, - between, never off the track.
	/// Enemy 2 comes to each point 0.2 s after enemy 1, and enemy 3 0.2 s after enemy 2.
	/// </summary>
	private static string[] Lanes (float seconds) {
		string[] lanes = { "", "", "" };
		for(int step = 0; step < seconds * 10; step ++) {
			Play("wait 0.1");
			for(int id = 1; id <= 3; id ++) {
				float y = Car(id).localPosition.y;
				Assert.InRange(y, -20, 20);
				lanes[id - 1] += y == -20 ? "U" : y == 20 ? "D" : "-";
			}
		}
		return lanes;
	}

	[Fact]
	public void EnemiesScoreOnceUngroupingReachesThem () {
		Play("start");
		Hit(2, "point_collider");
		Hit(3, "point_collider");
		// While grouped, enemies 2 and 3 passing the point collider earn nothing; only enemy 1
		// scores, and the first point plays stage01.
		Assert.Equal(0, GameController.GAME_POINTS);
		Hit(1, "point_collider");
		Assert.Equal(1, GameController.GAME_POINTS);
		Assert.Contains("[sound] sounds/stage01", Printed);
		GameController.UNGROUP_INDEX = 1;
		// With UNGROUP_INDEX at 1 the two later enemies add one point between them, and at 2 enemy
		// 3 adds the third.
		Hit(2, "point_collider");
		Hit(3, "point_collider");
		Assert.Equal(2, GameController.GAME_POINTS);
		Assert.Contains("[sound] sounds/stage02", Printed);
		GameController.UNGROUP_INDEX = 2;
		Hit(3, "point_collider");
		Assert.Equal(3, GameController.GAME_POINTS);
		Assert.Contains("[sound] sounds/stage03", Printed);
		Assert.Contains("game_points: 3", Show());
		Hit(1, "point_collider");
		Assert.Equal(403, GameController.VEHICLE_SPEED);
		Assert.Equal(403, Enemy(3).speed);
	}

	[Fact]
	public void FiveAndTenPointsUngroupTheEnemiesInTwoSteps () {
		Play("start");
		// 4 makes the next point the fifth, which brings the first ungroup step; 9 and 14 lead the
		// same way to 10 and 15.
		GameController.GAME_POINTS = 4;
		Hit(1, "point_collider");
		Assert.Equal(1, GameController.UNGROUP_INDEX);
		Assert.Contains("[sound] sounds/whoosh_car", Printed);
		Assert.False(Enemy(1).Grouped);
		Assert.True(Enemy(2).Grouped);
		Assert.True(Enemy(1).speed == 403 && Enemy(2).speed == 400 && Enemy(3).speed == 400);
		Play("wait 1");
		// The enemies still grouped slow to 350 within 1 s, then are back at 403 and done slowing
		// 2.1 s after the step.
		Assert.True(Enemy(2).speed == 350 && Enemy(3).speed == 350);
		Play("wait 1.1");
		Assert.True(Enemy(2).speed == 403 && !Enemy(2).slowingDown);
		GameController.GAME_POINTS = 9;
		Hit(1, "point_collider");
		Assert.True(Enemy(3).slowingDown && !Enemy(2).slowingDown);
		Assert.False(Enemy(2).Grouped || Enemy(3).Grouped);
		GameController.GAME_POINTS = 14;
		Hit(1, "point_collider");
		Assert.Equal(100, GameController.UNGROUP_INDEX);
		// whoosh_car plays for the first step only, not at 10 or 15 points.
		Assert.Single(Printed.Split('\n'), line => line.Contains("whoosh_car"));
	}

	[Fact]
	public void ABonusCountsAfterItsDelayWithAFlyingPlusOne () {
		Play("start");
		Hit(1, "bonus_point_collider");
		Play("wait 0.2");
		Assert.Equal(0, GameController.GAME_POINTS);
		Play("wait 0.1");
		Assert.Equal(1, GameController.GAME_POINTS);
		Assert.Contains("[sound] sounds/good_plus_one2", Printed);
		tk2dTextMesh flying = Find("flying_points").GetComponent<tk2dTextMesh>();
		Vector3 from = flying.transform.position;
		Play("wait 0.5");
		Assert.Equal("+1", flying.text);
		Assert.True(flying.transform.position.y > from.y && flying.color.a < 1f);
		// The +1 flies for 20 waits of 0.05 s, 1 s in all, and started between 0.2 s and 0.3 s, so
		// by 1.6 s it has hidden the text and Find misses it.
		Play("wait 0.8");
		Assert.Null(Find("flying_points"));
	}

	[Fact]
	public void ACrashExplodesStopsTheOthersAndEndsTheRun () {
		CrashWith(0);
		Assert.Equal(GameController.GameState.GAME_OVER, GameController.GAME_STATE);
		Assert.Contains("[sound] sounds/crash2", Printed);
		Assert.Contains("[ad] banner shown", Printed);
		Assert.DoesNotContain("interstitial shown", Printed.Substring(Printed.IndexOf("crash2")));
		Assert.NotNull(Find("explosion(Clone)"));
		Vector3 hero = Find("hero").transform.position, enemy = Enemy(2).transform.position;
		Play("wait 0.5");
		// The explosion clip, 8 frames at 20 fps, ends at 0.4 s, so its clone must be gone by 0.5
		// s.
		Assert.Null(Find("explosion(Clone)"));
		Assert.Equal(hero, Find("hero").transform.position);
		Assert.Equal(enemy, Enemy(2).transform.position);
		string screen = Show();
		Assert.Contains("restart: RESTART", screen);
		Assert.Contains("best_points: 0", screen);
		Assert.Null(Find("hero_up_car"));
		Assert.Null(GameUtils.FindChild(Enemy(1).gameObject, "car"));
	}

	[Fact]
	public void ANewRecordIsSavedAndCelebrated () {
		CrashWith(3);
		Assert.Contains("new_record: NEW RECORD", Show());
		Assert.DoesNotContain("level_completed", Printed);
		Play("wait 0.5");
		Assert.Contains("[sound] sounds/level_completed", Printed);
		// GetComponentsInChildren puts new_record's own transform first, so Skip(1) leaves only
		// the 20 stars.
		Transform[] stars = Find("new_record").GetComponentsInChildren<Transform>().Skip(1).ToArray();
		Assert.Equal(20, stars.Length);
		Assert.Contains(stars, star => star.localPosition.y != 0 && star.GetComponent<tk2dBaseSprite>().color.a < 1f);
		Play("wait 1.7");
		// Destroyed stars are cut from their parent at the end of the frame they go, so only
		// new_record's own transform is left.
		Assert.Single(Find("new_record").GetComponentsInChildren<Transform>());
		GameController.BEST_POINTS = 0;
		// Setting PATH to itself drops the prefs read so far, so Open must read the best score
		// back from the file.
		PlayerPrefs.PATH = PlayerPrefs.PATH;
		Program.Open();
		Assert.Equal(3, GameController.BEST_POINTS);
	}

	[Fact]
	public void RestartBeginsAFreshRunAndEveryThirdRequestsAnInterstitial () {
		CrashWith(7);
		for(int restart = 1; restart <= 3; restart ++) {
			// Checked before each restart and counted once after all three, the request must come
			// with the third restart.
			Assert.DoesNotContain("interstitial requested", Printed);
			GameController.VEHICLE_SPEED = 450;
			GameController.UNGROUP_INDEX = 100;
			Play("restart");
			Assert.Equal(GameController.GameState.PLAY, GameController.GAME_STATE);
			Assert.True(GameController.GAME_POINTS == 0 && GameController.VEHICLE_SPEED == 400 && GameController.UNGROUP_INDEX == 0);
			Play("wait 0.1");
			Assert.Equal("(332.0, 86.0, 100.0)", Find("hero").transform.position.ToString());
			Assert.Equal("(394.0, 88.0, 0.0)", Enemy(3).transform.position.ToString());
			Hit(1, "hero_up_car");
		}
		Assert.Single(Printed.Split('\n'), line => line.Contains("interstitial requested"));
		Assert.Equal(4, Printed.Split('\n').Count(line => line.Contains("start_race")));
	}

	[Fact]
	public void RateAndLikeOpenTheirPagesAndExitOrEscapeQuit () {
		Play("rate", "like");
		Assert.Contains("[open] " + GameController.ANDROID_RATE_APP_LINK, Printed);
		Assert.Contains("[open] " + GameController.FAN_PAGE_LINK, Printed);
		Play("exit");
		Assert.True(Engine.QUIT);
		Engine.QUIT = false;
		Play("escape");
		Assert.True(Engine.QUIT);
	}

	[Fact]
	public void LoadLevelReplacesTheSceneByItsNameOrRawName () {
		GameObject hero = Find("hero");
		Play("start");
		LevelLoader.LoadLevel("race");
		// Loading marks every old object destroyed, so the hero taken before the load is no longer
		// active, and the state goes back to INTRO.
		Assert.False(hero.activeInHierarchy);
		Assert.Equal(GameController.GameState.INTRO, GameController.GAME_STATE);
		hero = Find("hero");
		LevelLoader.LoadLevelByRawName("race_ML");
		Assert.NotSame(hero, Find("hero"));
	}

	[Fact]
	public void GameUtilsFindRandomiseTimeAndColour () {
		GameObject hero = Find("hero");
		Assert.Equal("hero_up_car", GameUtils.FindChild(hero, "hero_up_car").name);
		// With true a part of the name is enough, yet hero itself is not returned; without it the
		// whole name must match, so hero_ finds nothing.
		Assert.Equal("hero_up_car", GameUtils.FindChild(hero, "hero", true).name);
		Assert.Null(GameUtils.FindChild(hero, "hero_"));
		Assert.True(GameUtils.TimeHasCome(0.11f, 0.1f));
		Assert.False(GameUtils.TimeHasCome(0.1f, 0.1f));
		float[] fair = Enumerable.Range(0, 200).Select(i => GameUtils.GetRandValueFair(100, 4)).ToArray();
		Assert.All(fair, value => Assert.InRange(value, 75, 125));
		Assert.True(fair.Min() < 85 && fair.Max() > 115);
		bool[] draws = Enumerable.Range(0, 50).Select(i => GameUtils.RandBool()).ToArray();
		Assert.Contains(true, draws);
		Assert.Contains(false, draws);
		GameUtils.SetColorFromRoot(hero, new Color(1, 0, 0, 0.5f));
		Assert.Equal(new Color(1, 0, 0, 0.5f), Find("hero_up_car").GetComponent<tk2dBaseSprite>().color);
		GameUtils.SetColorFromRoot(Find("intro_text"), new Color(1, 0, 0, 0.5f));
		// A sprite takes the whole colour, a text mesh only the alpha, so intro_text stays white
		// at alpha 0.5.
		Assert.Equal(new Color(1, 1, 1, 0.5f), Find("intro_text").GetComponent<tk2dTextMesh>().color);
	}
}
