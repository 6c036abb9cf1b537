/*
 * Tests drive the race scene through text commands and the Race helpers, then check points,
 * speeds, ad lines, the stored best score and level loading. Each starts from the fresh state that
 * Race's constructor sets up.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : Race {

	[Fact]
	public void TapsOnTheIntroAndGameOverScreensDoNothing () {
		Play("tap");
		Assert.NotNull(Find("hero_up_car"));
		CrashWith(0);
		Play("tap");
		Assert.Null(Find("hero_down_car"));
		Assert.Equal(20, Find("bonus_point_collider").transform.localPosition.y);
		Assert.DoesNotContain("lanechange0", Printed);
	}

	[Fact]
	public void ABonusIsLostToACrashWithinItsDelay () {
		Play("start");
		Hit(2, "bonus_point_collider");
		Hit(1, "hero_up_car");
		Play("wait 0.5");
		Assert.Equal(0, GameController.GAME_POINTS);
		Assert.DoesNotContain("good_plus_one2", Printed);
	}

	[Fact]
	public void SpeedRisesFromFourPointsButNotForASlowingCar () {
		GameController.GAME_POINTS = 2;
		Hit(1, "point_collider");
		Assert.Equal(400, GameController.VEHICLE_SPEED);
		Enemy(2).slowingDown = true;
		Enemy(2).speed = 350;
		Hit(1, "point_collider");
		Assert.Equal(403, Enemy(1).speed);
		Assert.Equal(350, Enemy(2).speed);
	}

	[Fact]
	public void LongRunsAlwaysGetAnInterstitialAndShortOnesEverySecondCrash () {
		CrashWith(5);
		Assert.Equal("[ad] interstitial shown", After("crash2"));
		// These runs set no points before crashing, so they count as short: the first crash is
		// expected to show a banner and the second an interstitial.
		for(int crash = 1; crash <= 2; crash ++) {
			Play("restart", "wait 0.2");
			Hit(1, "hero_up_car");
			Assert.Equal(crash == 1 ? "[ad] banner shown" : "[ad] interstitial shown", After("crash2"));
		}
	}

	/// <summary>
	/// The line printed right after the last one that holds what.
	/// </summary>
	private string After (string what) {
		// If what was never printed, LastIndexOf gives -1 and Substring throws, failing the test;
		// otherwise element 1 of the split is the next line.
		string rest = Printed.Substring(Printed.LastIndexOf(what));
		return rest.Split('\n')[1];
	}

	[Fact]
	public void AnEqualScoreKeepsTheRecordWithoutCelebration () {
		PlayerPrefs.SetInt("best_points", 3);
		// Opens the scene again after storing a best of 3, so a crash at 3 points ties it.
		Program.Open();
		CrashWith(3);
		Play("wait 0.5");
		Assert.DoesNotContain("new_record", Show());
		Assert.DoesNotContain("level_completed", Printed);
		Assert.Null(GameObject.Find("star(Clone)"));
	}

	[Fact]
	public void AnUnknownLevelIsReportedAndNothingLoaded () {
		GameObject hero = Find("hero");
		LevelLoader.LoadLevelByRawName("race");
		// The expected message shows LoadLevel appending "_ML" to the name it is given, so
		// "race_ML" is looked up as "race_ML_ML".
		LevelLoader.LoadLevel("race_ML");
		Assert.Contains("Error: Level 'race' is not registered", Printed);
		Assert.Contains("Error: Level 'race_ML_ML' is not registered", Printed);
		Assert.Same(hero, Find("hero"));
	}
}
