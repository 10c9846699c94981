/*
 * Plays the example's scenes under xUnit and checks, at chosen frames, the loaded level, texts,
 * saved prefs and customers. Times are reached with Player.Play, where 0.02 s is one frame of 1/50
 * s. Pairs such as 4.98 then 0.02 therefore pin the exact frame where a change happens. RuleTests
 * sets the controllers' static fields by reflection to force money or queue counts mid-round.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts share static fields, and the player loop is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job, each through the example's scenes.
public class JobTests
{
	[Fact]
	public void SplashResetsLevelsOneToFourAndLoadsTheMainMenuAtFiveSeconds()
	{
		// Seven in every slot shows which ones the splash resets: the first four become 0 and the
		// fifth keeps 7.
		for (int level = 1; level <= 5; level++)
			PlayerPrefs.SetInt("SavedLevel" + level, 7);
		Scenes.Splash();
		Player.Play(0);
		Assert.Equal(new[] { 0, 0, 0, 0, 7 }, Enumerable.Range(1, 5).Select(level => PlayerPrefs.GetInt("SavedLevel" + level)));
		// 4.98 s is 249 frames after the first; the next frame lands exactly on 5 s.
		Player.Play(4.98f);
		Assert.Equal("SceneSplash", Application.loadedLevelName);
		Player.Play(0.02f);
		Assert.Equal("SceneMainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void StaticScrollsTheTextureHorizontallyUpToTimeTimesScrollSpeed()
	{
		var tv = Scenes.Static();
		var material = tv.GetComponent<Renderer>().material;
		float total = 0;
		for (int frame = 0; frame < 50; frame++)
		{
			Player.Frame();
			var offset = material.GetTextureOffset("_MainTex");
			// The offset may not pass game time times the scroll speed, and y stays 0; the sum
			// over one second shows it moves at all.
			Assert.InRange(offset.x, 0, Time.time * tv.scrollSpeed);
			Assert.Equal(0, offset.y);
			total += offset.x;
		}
		Assert.True(total > 0);
	}

	[Theory]
	[InlineData(2, 3)]
	[InlineData(4, 5)]
	[InlineData(5, 6)]
	public void ARoundThatMeetsItsMissionShowsWinSavesAndSendsTheCustomersAway(int level, int saved)
	{
		// A 20 s round with two seats and a mission of 1200, reached by setting the money at 10 s.
		var controller = Scenes.Level(level, "20", "2", "1200");
		Player.Play(10);
		Assert.False(controller.Win.activeSelf);
		RuleTests.SetStatic(controller, "totalMoneyMade", 1200);
		Player.Play(9.98f);
		Assert.False(controller.Win.activeSelf);
		Player.Play(0.02f);
		Assert.True(controller.Win.activeSelf);
		Assert.False(controller.Lose.activeSelf);
		Assert.Equal("$1200", Scenes.Text(controller.moneyText));
		// The saved value comes from the second InlineData argument, so level 2 saves 3.
		Assert.Equal(saved, PlayerPrefs.GetInt("SavedLevel" + level));
		// The customers who came at 2 s and 14 s stay until 1.5 s after the win, then are gone.
		Player.Play(1.48f);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("customer").Length);
		Player.Play(0.02f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("customer"));
	}
}

// The rules and branches that the rounds rest on, in each level's controller.
public class RuleTests
{
	internal static void SetStatic(object controller, string field, object value)
	{
		// The target is null because the field is static.
		controller.GetType().GetField(field).SetValue(null, value);
	}

	static int[] Seats()
	{
		// Seat numbers of the customers now in the scene, sorted so the order of creation does not
		// matter.
		return GameObject.FindGameObjectsWithTag("customer")
			.Select(c => ((CustomerController)c.GetComponent(typeof(CustomerController))).mySeat).OrderBy(seat => seat).ToArray();
	}

	[Theory]
	[InlineData(2)]
	[InlineData(4)]
	[InlineData(5)]
	public void CustomersComeAtTwoSecondsThenEveryTwelveUntilTheHouseIsFull(int level)
	{
		// A 60 s round with two seats: one customer at 2 s, the second at 14 s, and none after
		// that while both seats are taken.
		Scenes.Level(level, "60", "2");
		Player.Play(1.98f);
		Assert.Empty(Seats());
		Player.Play(0.02f);
		Assert.Single(Seats());
		Player.Play(11.98f);
		Assert.Single(Seats());
		Player.Play(0.02f);
		Assert.Equal(new[] { 0, 1 }, Seats());
		Player.Play(24);
		Assert.Equal(new[] { 0, 1 }, Seats());
	}

	[Theory]
	[InlineData(2)]
	[InlineData(4)]
	[InlineData(5)]
	public void TheClockShowsMinutesAndSecondsRoundedUp(int level)
	{
		var controller = Scenes.Level(level, "125");
		Player.Play(0.5f);
		// At 0.5 s, 124.5 s remain, rounded up to 125, which is 2 minutes 5 seconds; at 65 s
		// exactly 60 remain.
		Assert.Equal("02 : 05", Scenes.Text(controller.timeText));
		Player.Play(64.5f);
		Assert.Equal("01 : 00", Scenes.Text(controller.timeText));
	}

	[Theory]
	[InlineData(2)]
	[InlineData(4)]
	[InlineData(5)]
	public void ARoundShortOfItsMissionShowsLoseAndSavesZeroEvenOnQuit(int level)
	{
		var controller = Scenes.Level(level, "5", "2", "1200");
		Player.Play(1);
		// Quitting mid-round, before any result, also leaves 0.
		Application.Quit();
		Assert.Equal(0, PlayerPrefs.GetInt("SavedLevel" + level));
		// 1199 is one short of the mission, so the round ends in a loss.
		SetStatic(controller, "totalMoneyMade", 1199);
		Player.Play(4);
		Assert.True(controller.Lose.activeSelf);
		Assert.False(controller.Win.activeSelf);
		Application.Quit();
		Assert.Equal(0, PlayerPrefs.GetInt("SavedLevel" + level));
	}

	[Theory]
	[InlineData(2)]
	[InlineData(4)]
	[InlineData(5)]
	public void TheDeliveryQueueIsFullFromSixItems(int level)
	{
		var controller = Scenes.Level(level);
		// The first frame runs Start; each later Frame runs Update once, so the flag is read after
		// one Update with each count.
		Player.Play(0);
		SetStatic(controller, "deliveryQueueItems", 5);
		Player.Frame();
		Assert.False((bool)controller.GetType().GetField("deliveryQueueIsFull").GetValue(null));
		SetStatic(controller, "deliveryQueueItems", 6);
		Player.Frame();
		Assert.True((bool)controller.GetType().GetField("deliveryQueueIsFull").GetValue(null));
	}
}
