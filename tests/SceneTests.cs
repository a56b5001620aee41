/*
 * Each test gives Level.Play a level number and events separated by newlines. It then checks the
 * returned output lines, the AppController flags, or the Host scene left behind once Play returns.
 * Play resets the shared static scene and flags when it starts, so a test may call it more than
 * once and reads only the last run. Most line checks skip the first line, which the setup frame
 * writes before any event.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays a fresh scene through the example, as a player would; they run one at a time.
public class SceneTests
{
	static string[] Play(int level, string events)
	{
		var output = new StringWriter();
		Level.Play(level, new StringReader(events), output);
		// Splits the output into lines and drops blank entries, so the trailing newline adds no
		// empty element.
		return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>
	/// Find matches only active objects, so this is false for a hidden or destroyed object.
	/// </summary>
	static bool On(string name) => GameObject.Find(name) != null;

	/// <summary>
	/// Single throws unless exactly one object of that name is in the scene, active or not, so this
	/// also checks that no duplicate exists.
	/// </summary>
	static Vector3 At(string name) => Host.objects.Single(o => o.name == name).transform.position;

	// What the scene does.

	[Fact]
	public void LevelSetUpShowsTheLevelsTrainStationAndFountain()
	{
		// With no events, only the setup frame runs.
		Play(2, "");
		Assert.True(On("train2") && On("fountain1"));
		Assert.False(On("train0") || On("train1") || On("fountain0"));
		Assert.Equal(At("stopPos3"), At("Station2(Clone)"));
	}

	[Fact]
	public void MidPointSwapsTheStation()
	{
		Play(0, "enter midPoint");
		Assert.False(On("Station2(Clone)"));
		Assert.Equal(At("stopPos1"), At("Station3(Clone)"));
	}

	[Fact]
	public void CamerasSwitchFromStopCameraToMainOnGo()
	{
		var lines = Play(0, "wait 0.2\ngo");
		// wait 0.2 runs 10 frames and writes one line, and go writes the next; the leading 0 is
		// the speedometer text.
		Assert.Equal(new[] { "0 -mainCamera", "0 +mainCamera -stopcam" }, lines.Skip(1));
	}

	[Fact]
	public void SpeedometerWarnsFrom250AndTurnsOnDestroyObjectsFrom280()
	{
		var lines = Play(0, "speed 15\nspeed 17\nspeed 10");
		// Each speed command runs one frame, so each line shows the speedometer after that speed.
		Assert.Equal(new[] { "259 +hand", "294 +destroyObj0", "173 -destroyObj0 -hand" }, lines.Skip(1));
	}

	[Fact]
	public void TrackTriggersBringTrainsAndCarsAndSetTheSignal()
	{
		Play(0, "enter dumy1\nenter dumy3");
		Assert.True(On("signalLight0") && AppController.stop && AppController._go);
		Assert.False(On("dumy1") || On("dumy3") || On("fountain"));
		// Compared in scene order, so the first Train_ clone must be at pozObjArray0 and the
		// second at pozObjArray2.
		Assert.Equal(new[] { At("pozObjArray0"), At("pozObjArray2") }, Host.objects.Where(o => o.name == "Train_(Clone)").Select(o => o.transform.position));
		Assert.Equal(At("vehicleArray3"), At("4WDSUV(Clone)"));
		Assert.Equal(At("vehicleArray2"), At("Prado(Clone)"));
	}

	[Fact]
	public void StoppingAtThePlatformCompletesTheLevel()
	{
		var prefs = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		File.Delete(prefs);
		// 0.2 and 1.2 seconds give 10 and 60 frames.
		Play(4, "wait 0.2\nstay pickStop 0.2\nstay stop 1.2");
		Assert.True(AppController.IsFreez && AppController.StopCamera && AppController.gameEnd);
		Assert.True(GameObject.Find("player").GetComponent<Rigidbody>().isKinematic);
		Assert.True(On("success") && On("lvlComplete"));
		Assert.Contains("level5=1", File.ReadAllLines(prefs));
	}

	[Fact]
	public void CrashBlastsAtTheFireAndFailsTheLevelLater()
	{
		// lines[0] comes from setup, lines[1] from go and lines[2] from the hit; the two waits
		// write the last two lines.
		var lines = Play(3, "go\nhit over\nwait 1.4\nwait 0.2");
		Assert.True(AppController.IsOver && GameObject.Find("player").GetComponent<Rigidbody>().isKinematic);
		// The clone's position is printed through Vector3's invariant ToString and must equal the
		// fire object's spot.
		Assert.Equal($"0 +failSound +tryAgain +blast(Clone) at {At("fire")} -over", lines[2]);
		Assert.Equal(new[] { "0", "0 +lvlFail" }, lines.Skip(3));
	}

	[Theory]
	[InlineData(0, "stay stop 1.2\nwait 1.2", "LevelComplete")]
	[InlineData(3, "go\nhit over\nwait 2", "GameOver")]
	[InlineData(3, "go\nhit over\nstay stop 1.2\nwait 2", "GameOver")]
	public void AdsAfterTheLevelEndsFallBackToCachingAChartboostAd(int level, string events, string location)
	{
		// Every ad stub line names its class and method with a dot, and the frame lines in these
		// runs have none, so this keeps only the ad calls, in order.
		var ads = Play(level, events).Where(l => l.Contains('.')).ToArray();
		Assert.Equal(new[] { "Admob.showBannerRelative(MediumRectangle, MIDDLE_LEFT, 0, defaultBanner)", $"Chartboost.cacheInterstitial({location})" }, ads);
	}

	// The rules and branches it rests on.

	[Fact]
	public void StayingOnStopUnderASecondDoesNotCompleteAndLeavingHidesTheCircleAndStartsTheStopOver()
	{
		var lines = Play(0, "stay stop 0.9\nexit stop\nstay stop 0.9");
		// 0.9 seconds is 45 frames; the lines show the circle appearing, vanishing on exit and
		// appearing again.
		Assert.Equal(new[] { "0 +stayCircle -mainCamera", "0 -stayCircle", "0 +stayCircle" }, lines.Skip(1));
	}

	[Fact]
	public void TheStopAfterThePickStopStillTakesASecond()
	{
		// Play is called twice, and the second call resets the flags, so each gameEnd check
		// reflects only its own run.
		Play(4, "stay pickStop 0.2\nstay stop 0.95");
		Assert.False(AppController.gameEnd);
		// 0.06 and 0.96 seconds give 3 and 48 frames.
		Play(4, "stay pickStop 0.06\nexit pickStop\nstay stop 0.96");
		Assert.False(AppController.gameEnd);
	}

	[Fact]
	public void SpeedLimitSignShowsOnlyInsideTheZoneFrom250()
	{
		var lines = Play(0, "speed 15\nenter speedLimitIn\nspeed 14\nspeed 15\nenter speedLimitOut");
		Assert.Equal(new[] { "259 +hand", "259 +speedLimit", "242 -hand -speedLimit", "259 +hand +speedLimit", "259 -speedLimit" }, lines.Skip(1));
	}

	[Theory]
	[InlineData(9)]
	[InlineData(10)]
	public void MidPointShowsCamBelowLevel10HidesMidPtOnLevel9AndAddsStation4From10(int level)
	{
		Play(level, "enter midPoint");
		// Levels 9 and 10 fall on either side of all three level checks, so each assertion
		// switches between the two cases.
		Assert.Equal(level < 10, On("cam"));
		Assert.Equal(level == 9, !On("midPt"));
		Assert.Equal(level >= 10, On("Station4(Clone)"));
	}

	[Fact]
	public void HiddenTriggerDoesNotFireAgain()
	{
		Play(0, "enter dumy1\nenter dumy1");
		// The second enter finds the trigger that the first one hid, so Touch sends nothing and
		// only one Train_ clone exists.
		Assert.Single(Host.objects, o => o.name == "Train_(Clone)");
	}
}
