/*
 * Drives the example as a player would. Start boots a fresh run with splash args and then types
 * commands through Program.Run. Each Run call swaps Console.Out for a new writer, so it returns
 * only what that one command printed. The assertions read the printed draw lines, sounds and level
 * loads, or inspect objects through GameObject.Find. Engine, Time, Console and the prefs file are
 * shared across the whole process, so tests run one at a time and Start resets the objects, time
 * and flags before booting.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example as a new run would, types the player's commands and reads what it prints.
public class GameTests
{
	/// <summary>
	/// Splash settings placed in front of a test's own args; with them, the tests expect CoinToss
	/// to be playing after five frames.
	/// </summary>
	const string Fast = "fadeSpeed=60 waitTime=0 ";

	static string Run(string command)
	{
		var output = new StringWriter();
		Console.SetOut(output);
		Program.Run(command);
		return output.ToString();
	}

	/// <summary>
	/// Engine.objects is cleared whatever keep says, so nothing survives from the previous test.
	/// timeScale is reset because a pause can leave it at 0. Boot's own output, such as "loaded
	/// Splash", goes to the previous writer and is not returned.
	/// </summary>
	static string Start(string args, params string[] commands)
	{
		Engine.objects.Clear();
		Engine.quit = false;
		Time.time = 0;
		Time.timeScale = 1;
		SplashScreen.ender = false;
		Program.Boot(args.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		return string.Concat(commands.Select(Run));
	}

	static GameObject Find(string name) => GameObject.Find(name);

	[Fact]
	public void LogoFadesInAtGuiDepthCenteredOrStretched()
	{
		// The 200x100 logo centred on an 800x600 screen sits at (800-200)/2 = 300 and (600-100)/2
		// = 250. Sixty frames make one second, and fadeSpeed=0.6 is expected to give alpha 0.6 by
		// then.
		Assert.Contains("logo (300, 250, 200, 100) alpha 0.3 depth 0", Start("", "frames 60"));
		Assert.Contains("logo (0, 0, 800, 600) alpha 0.6 depth 4", Start("logoPositioning=Stretched fadeSpeed=0.6 guiDepth=4", "frames 60"));
	}

	[Fact]
	public void LogoHoldsAtFullAlphaThenEndsAfterWaitTimeOrOnAKey()
	{
		Assert.Contains("logo (300, 250, 200, 100) alpha 1 ", Start("", "frames 215"));
		Assert.Contains("logo (300, 250, 200, 100) alpha 1 ", Run("frames 10"));
		Assert.DoesNotContain("logo", Run("frames 10"));
		Assert.Contains("logo", Start("waitForInput=true", "frames 400"));
		Run("key");
		Assert.DoesNotContain("logo", Run("frames 2"));
	}

	[Fact]
	public void LoadsTheNextLevelUnderTheLogoThenDestroysTheIntroCamera()
	{
		Assert.Contains("loaded CoinToss", Start("", "frames 215"));
		var intro = Find("Intro Camera");
		Assert.Equal(-1000, intro.GetComponent<Camera>().depth);
		Assert.Null(intro.GetComponent<AudioListener>());
		Assert.Null(intro.GetComponent<GUILayer>());
		Assert.NotNull(Find("Splash").GetComponent<SplashScreen>());
		Run("frames 20");
		Assert.Null(Find("Intro Camera"));
		Assert.Null(Find("Splash").GetComponent<SplashScreen>());
		// The Left button is expected 10 pixels in from the left and bottom edges: 600 - 100 - 10
		// = 490.
		Assert.Contains("Left (10, 490, 100, 100)", Run("frames 1"));
	}

	[Fact]
	public void FadeOutThenLoadNextLevelLoadsOnlyWhenTheSplashEnds()
	{
		Assert.DoesNotContain("loaded", Start("splashType=FadeOutThenLoadNextLevel", "frames 215"));
		Assert.Contains("loaded CoinToss", Run("frames 20"));
		Assert.Null(Find("Splash"));
	}

	[Fact]
	public void ManualSplashWaitsForStart()
	{
		Assert.Contains("logo (300, 250, 200, 100) alpha 0 ", Start("startAutomatically=false", "frames 300"));
		Run("start");
		Assert.Contains("loaded CoinToss", Run("frames 215"));
	}

	[Fact]
	public void EmptyLevelToLoadWarnsAndLoadsNothing()
	{
		// An empty value after '=' sets levelToLoad to an empty string.
		var output = Start("levelToLoad=", "frames 1");
		Assert.Contains("warning: Invalid levelToLoad value.", output);
		Assert.Contains("logo", output);
		output = Run("frames 300");
		Assert.DoesNotContain("logo", output);
		Assert.DoesNotContain("loaded", output);
	}

	[Fact]
	public void GizmoIsAHalfTransparentRedCubeAtTheSplash()
	{
		Start("");
		Find("Splash").transform.position = new Vector3(1, 2, 3);
		Assert.Contains("cube (1, 2, 3) size (1, 1, 1) color (1, 0, 0, 0.5)", Run("gizmos"));
	}

	[Fact]
	public void ArrowsCycleTheCoinsAndTheChoiceIsSaved()
	{
		// With no prefs file the default coin shows; the second Start reads the choice saved by
		// the clicks.
		File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
		Assert.Contains("coin MapUK", Start(Fast, "frames 5"));
		// Clicks near the bottom right step forward from UK to US to China. Clicks near the bottom
		// left step back from China to US to UK, then wrap around to Euro.
		foreach (var (click, map) in new[] { ("740 540", "US"), ("740 540", "China"), ("60 540", "US"), ("60 540", "UK"), ("60 540", "Euro") })
			Assert.Contains("coin Map" + map, Run("click " + click));
		Assert.Contains("coin MapEuro", Start(Fast, "frames 5"));
	}

	[Fact]
	public void TossLaunchesAndSpinsTheCoinAwayFromItsFace()
	{
		Assert.Contains("sound toss", Start(Fast, "frames 5", "click 400 100"));
		var coin = Find("Coin");
		var velocity = coin.GetComponent<Rigidbody>().velocity;
		Assert.InRange(velocity.magnitude, 3.75f, 37.5f);
		// The launch direction follows the coin's angle: all on y at x = 90 here, and all on z at
		// x = 0 below.
		Assert.Equal(velocity.magnitude, velocity.y, 3);
		Assert.DoesNotContain("Left", Run("frames 6"));
		Assert.Equal(34, coin.transform.localEulerAngles.x, 2);
		// The camera is expected to stay 3 units above the coin.
		Assert.Equal(coin.transform.position.y + 3, Find("Main Camera").transform.position.y, 3);
		Start(Fast, "frames 5");
		Find("Coin").transform.localEulerAngles = new Vector3(0, 0, 0);
		Run("click 400 100");
		velocity = Find("Coin").GetComponent<Rigidbody>().velocity;
		Assert.Equal(velocity.magnitude, velocity.z, 3);
	}

	/// <summary>
	/// Strength isn't the length of the tilt: (0.5, 0.5, 0.5) has a length of about 0.87 and must
	/// not toss, while (0, 0, 0.6) must.
	/// </summary>
	[Theory]
	[InlineData("", "click 400 550", false)]
	[InlineData("screen=300x600", "click 150 480", true)]
	[InlineData("", "tap 400 100", true)]
	[InlineData("", "tilt 0 0 0.6", true)]
	[InlineData("", "tilt 0.5 0.5 0.5", false)]
	public void OnlyAClickOrTapAboveTheBandOrAStrongTiltTosses(string args, string command, bool tosses)
	{
		Assert.Equal(tosses, Start(Fast + args, "frames 5", command).Contains("sound toss"));
	}

	[Fact]
	public void LandingStopsTheSpinAndSoundsOnlyAfterATossAndWhenQuiet()
	{
		// A hit before any toss plays nothing.
		Assert.DoesNotContain("sound", Start(Fast, "frames 5", "hit TableTop"));
		Run("click 400 100");
		Assert.Contains("sound TableTop", Run("hit TableTop"));
		var angle = Find("Coin").transform.localEulerAngles.x;
		Assert.DoesNotContain("sound", Run("hit TableTop"));
		Run("frames 3");
		Assert.Equal(angle, Find("Coin").transform.localEulerAngles.x);
		Assert.Contains("sound Plane", Run("hit Plane"));
	}

	[Fact]
	public void RestingCoinShowsHeadsStrictlyBetween80And100ElseTails()
	{
		Start(Fast, "frames 5", "click 400 100", "hit Plane");
		Find("Coin").transform.localEulerAngles = new Vector3(90, 0, 0);
		Assert.Contains("HEADS at (-0.5, 0, -0.1) scale (0.2, 0.2, 0.02)", Run("frames 1"));
		Assert.Contains("HEADS", Run("frames 45"));
		var output = Run("frames 10");
		Assert.DoesNotContain("HEADS", output);
		Assert.Contains("Left", output);
		Start(Fast, "frames 5", "click 400 100", "hit Plane");
		Find("Coin").transform.localEulerAngles = new Vector3(100, 0, 0);
		// An angle of 100 is outside the strictly-between range, so the coin shows tails.
		Assert.Contains("tails at (-0.3, 0, -0.1)", Run("frames 1"));
	}

	[Fact]
	public void PauseMenuFreezesTimeAndQuitsResetsOrCancels()
	{
		var output = Start(Fast, "frames 5", "esc");
		Assert.Contains("\"Quit/Reset?\" arial50s", output);
		Assert.Contains("\"Cancel\" arial40s", output);
		Assert.Equal(0, Time.timeScale);
		// The point (400, 410) is Cancel: it closes the menu and restores timeScale without
		// tossing the coin.
		Assert.DoesNotContain("sound toss", Run("click 400 410"));
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("Quit/Reset?", Run("frames 1"));
		Run("esc");
		Assert.Contains("loaded CoinToss", Run("click 400 330"));
		Assert.Equal(1, Time.timeScale);
		Run("esc");
		Assert.Contains("quit", Run("click 400 250"));
		Assert.True(Engine.quit);
	}
}
