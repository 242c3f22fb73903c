// One test a job of DESIGN.md, then the rules they rest on; each drives the example's scenes with
// the commands a player gives. The engine stand-in is static, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AirpushSDK;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	/// <summary>
	/// Console.SetOut routes Debug.Log and the stubs' log lines here, so the tests can search this
	/// text.
	/// </summary>
	readonly StringWriter log = new StringWriter();
	/// <summary>
	/// Each test gets a fresh temporary prefs file, because xUnit makes a new instance for every
	/// test.
	/// </summary>
	readonly string prefs = Path.GetTempFileName();

	public JobTests()
	{
		Console.SetOut(log);
		// Makes PlayerPrefs.path point at this test's file.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
	}

	/// <summary>
	/// Runs each command the way Main runs a line of input and joins the outputs, so a string that
	/// includes show holds its report.
	/// </summary>
	static string Do(params string[] lines) { return string.Concat(lines.Select(Program.Run)); }

	/// <summary>
	/// Takes the names after "shown:"; when nothing is shown, the result is one empty string.
	/// </summary>
	static string[] Shown(string show) { return show.Split('\n').First(l => l.StartsWith("shown:")).Split(' ').Skip(1).ToArray(); }

	/// <summary>
	/// Reads the whole number after "MPH: "; with no match, int.Parse gets an empty string and
	/// throws.
	/// </summary>
	static int Mph(string show) { return int.Parse(Regex.Match(show, @"MPH: (\d+)").Groups[1].Value); }

	void Boot(string saved = "")
	{
		// The file is written before Start because Engine.Start loads prefs only once; an empty
		// string leaves every key at its default.
		File.WriteAllText(prefs, saved);
		Program.Start();
	}

	string PlayLevel(int level, string saved = "")
	{
		Boot(saved);
		// A wait of 0.1 s is six frames, enough for the load that happens at the end of a frame
		// and for the new scene's Start calls.
		return Do("click mainMenuLevelsManager.L" + level + "Btn", "wait 0.1", "show");
	}

	void Started(int level, string saved = "")
	{
		PlayLevel(level, saved);
		// 10.5 s carries the countdown that begins at 10 past its end, so the level is playing.
		Do("wait 10.5");
	}

	[Fact]
	public void MenuShowsButtonsAfterHalfASecondWithTheSavedSound()
	{
		Boot("sound=0");
		// 0.4 s is 24 frames and the menu buttons are not up yet; by 0.6 s in all they are.
		Assert.DoesNotContain("MainMenuBtn", Shown(Do("wait 0.4", "show")));
		var s = Do("wait 0.2", "show");
		Assert.Equal(new[] { "soundOff", "MainMenuBtn" }, Shown(s));
		// The comma that Show prints after the value keeps "volume 0" from matching a longer
		// number.
		Assert.Contains("volume 0,", s);
	}

	[Fact]
	public void MenuCameraToursThreePlaces()
	{
		Boot();
		// The camera stays at the origin for about five seconds, then stops at each place for
		// seven seconds and returns to the first.
		Assert.Contains("camera at (0, 0, 0)", Do("wait 4.9", "show"));
		Assert.Contains("camera at (10, 5, 0)", Do("wait 0.2", "show"));
		Assert.Contains("camera at (20, 5, 0)", Do("wait 7", "show"));
		Assert.Contains("camera at (30, 5, 0)", Do("wait 7", "show"));
		Assert.Contains("camera at (10, 5, 0)", Do("wait 7", "show"));
	}

	[Fact]
	public void SoundOffSurvivesARestartAndSoundOnRestoresIt()
	{
		Boot();
		var s = Do("click MainMenuManager.soundOnM", "show");
		Assert.Contains("soundOff", Shown(s));
		Assert.Contains("volume 0,", s);
		// Program.Start without Boot keeps the file, so this reloads what the click saved, as a
		// restart would.
		Program.Start();
		s = Do("wait 0.6", "show");
		Assert.Equal(new[] { "soundOff", "MainMenuBtn" }, Shown(s));
		Assert.Contains("prefs: sound=0", s);
		s = Do("click MainMenuManager.soundOffM", "show");
		Assert.Contains("soundOn", Shown(s));
		Assert.Contains("volume 1,", s);
		Assert.Contains("prefs: sound=1", s);
	}

	[Fact]
	public void MenuPanelsOpenCloseAndEscapeClosesLevelsBeforeTheQuitPrompt()
	{
		Boot();
		Assert.Contains("LevelsPanel", Shown(Do("wait 0.6", "click MainMenuManager.Play", "show")));
		// Escape closes the levels panel first; with no panel open it brings up the quit panel,
		// and pressing it again closes that panel.
		Assert.Equal(new[] { "soundOn", "MainMenuBtn" }, Shown(Do("key Escape", "show")));
		Assert.Equal(new[] { "soundOn", "QuitPanel" }, Shown(Do("key Escape", "show")));
		Assert.Equal(new[] { "soundOn", "MainMenuBtn" }, Shown(Do("key Escape", "show")));
		Assert.Equal(new[] { "soundOn", "MainMenuBtn" }, Shown(Do("key Escape", "click MainMenuManager.No", "show")));
		Assert.Equal(new[] { "soundOn", "MainMenuBtn" }, Shown(Do("click MainMenuManager.Play", "click MainMenuManager.LevelsBack", "show")));
		Assert.Contains("HelpDialogue", Shown(Do("click MainMenuManager.ShowHelp", "show")));
		Assert.DoesNotContain("HelpDialogue", Shown(Do("click MainMenuManager.HideHelp", "show")));
		Do("click MainMenuManager.Yes");
		Assert.Contains("Application.Quit", log.ToString());
	}

	[Fact]
	public void MoreAndRateOpenTheirStorePages()
	{
		Boot();
		Do("click MainMenuManager.MoreBtnFun", "click MainMenuManager.RateBtnFun");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=Sample+Publisher", log.ToString());
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.app", log.ToString());
	}

	[Fact]
	public void LevelButtonsUnlockFromProgressAndEachStartsItsLevel()
	{
		// With LevelComp at 3, level 3's button is open and level 4 is still locked.
		Boot("LevelComp=3");
		var shown = Shown(Do("wait 0.6", "click MainMenuManager.Play", "show"));
		Assert.Contains("level3", shown);
		Assert.DoesNotContain("level3Lock", shown);
		Assert.DoesNotContain("level4", shown);
		Assert.Contains("level4Lock", shown);
		var s = Do("click mainMenuLevelsManager.L3Btn", "show");
		Assert.Contains("LoadingPanel", Shown(s));
		Assert.Contains("Level=3", s);
		Assert.Contains("scene: 1 test environment", Do("wait 0.1", "show"));
	}

	[Fact]
	public void PlayShowsTheChosenLevelAndTrainWithViewerAndUiOnTheEngine()
	{
		// Only the countdown panel, the chosen level and its train are on; MainUI stays off during
		// the countdown.
		Assert.Equal(new[] { "TimerPanel", "Level3", "Train3" }, Shown(PlayLevel(3)));
		var engine = Program.Find("Train3").transform.Find("TrainHS_eng");
		Assert.Same(engine, Program.Find("GvrViewerMain").transform.parent);
		Assert.Same(engine, Program.Find("UI").transform.parent);
		// GvrViewerMain and UI are moved under the engine, at its two markers.
		Assert.Equal(engine.Find("PlayerPosition").position, Program.Find("GvrViewerMain").transform.position);
		Assert.Equal(engine.Find("CanvasPosition").position, Program.Find("UI").transform.position);
	}

	[Fact]
	public void CountdownThenTiltSetsTheJunctionAndSpeedSliders()
	{
		PlayLevel(1);
		// The tilt is given before the countdown ends but checked after it: an x of 0.3 takes CR
		// from 0.5 to 0.8, and a z of -0.5 gives a speed of 15.
		var s = Do("tilt 0.3 -0.5", "wait 9.5", "show");
		Assert.Contains("TimerPanel", Shown(s));
		Assert.Contains("text TimerText: 1\n", s);
		s = Do("wait 1", "show");
		Assert.Equal(new[] { "MainUI", "Controls", "Level1", "Train1" }, Shown(s));
		Assert.Contains("slider CR: 0.8\n", s);
		Assert.Contains("slider Speed: 15\n", s);
	}

	[Fact]
	public void CartFollowsTheSpeedAndBrakeDrainsIt()
	{
		Started(1);
		var s = Do("tilt 0 -0.5", "wait 6", "show");
		// A range is used because the speed climbs frame by frame toward its target.
		Assert.InRange(Mph(s), 55, 59);
		Assert.Contains("clip: engineSound", s);
		s = Do("tilt 0 0", "click GamePlayManager.Brake", "wait 10", "show");
		Assert.Contains("slider Speed: 0\n", s);
		Assert.Contains("clip: brakeSound", s);
		Assert.InRange(Mph(s), 1, 10);
	}

	[Fact]
	public void TiltOrArrowsPickTheBranchInTheSwitchAndHalfKeepsIt()
	{
		Started(1);
		// The junction must be entered before tilt picks a branch, and a tilt of 0 keeps the last
		// pick.
		Assert.Contains("track Junction -> LeftTrack", Do("enter Junction", "tilt -0.3 0", "wait 0.1", "show"));
		Assert.Contains("track Junction -> RightTrack", Do("tilt 0.3 0", "wait 0.1", "show"));
		Assert.Contains("track Junction -> RightTrack", Do("tilt 0 0", "wait 0.1", "show"));
		// Once the junction is left, tilt no longer moves it, but the left arrow key still does.
		Assert.Contains("track Junction -> LeftTrack", Do("exit Junction", "tilt 0.3 0", "key LeftArrow", "show"));
	}

	[Fact]
	public void TwoTracksContinuesOntoItsTrackOnlyInItsLevel()
	{
		Assert.Contains("track StartTrack -> Junction", PlayLevel(2));
		Boot();
		Do("click mainMenuLevelsManager.L2Btn");
		// One frame runs the load at its end and builds the scene; Start has not run yet, so
		// changing LevelLoaded here takes effect before twoTracks starts.
		UnityEngine.Engine.Frame();
		UnityEngine.Engine.objects.First(o => o.name == "Level2").transform.Find("StartTrack").GetComponent<ZenFulcrum.Track.twoTracks>().LevelLoaded = 3;
		Assert.DoesNotContain("track StartTrack", Do("wait 0.1", "show"));
	}

	[Fact]
	public void FinishUnlocksTheNextLevelAndGoesOnThroughTheAdScene()
	{
		Started(1);
		// By 1.1 s the finish's delay has passed: the dialog is up and LevelComp=2 is saved.
		var s = Do("enter Finish", "wait 1.1", "show");
		Assert.Contains("MissionCompDialogue", Shown(s));
		Assert.Contains("LevelComp=2", s);
		Assert.Contains("scene: 2 VRAdScene", Do("wait 5", "show"));
		s = Do("wait 3", "show");
		Assert.Contains("scene: 1 test environment", s);
		Assert.Contains("Level2", Shown(s));
	}

	[Fact]
	public void ReplayingAnEarlierLevelUnlocksNothing()
	{
		Started(1, "LevelComp=3");
		// Finishing level 1 with LevelComp=3 already saved leaves it at 3.
		Assert.Contains("LevelComp=3", Do("enter Finish", "wait 1.1", "show"));
	}

	[Fact]
	public void WinningTheLastLevelStaysOnItsDialog()
	{
		Started(14, "LevelComp=14");
		var s = Do("enter Finish", "wait 7", "show");
		Assert.Contains("scene: 1 test environment", s);
		Assert.Contains("MLCSDialogue", Shown(s));
		Assert.Contains("Level=14", s);
	}

	[Fact]
	public void CrashEndsTheLevelAndPlaysItAgain()
	{
		Started(2, "LevelComp=2");
		// The Airpush singleton is static and survives from test to test; ShowAd leaves it with no
		// cached ad, whatever earlier tests did.
		Singleton<AirpushSDKManager>.VS.ShowAd();
		var s = Do("enter ColOver", "wait 0.6", "show");
		Assert.Equal(new[] { "GameOverDialogue", "MainUI", "Level2", "Train2" }, Shown(s));
		s = Do("wait 5", "show");
		Assert.Contains("scene: 1 test environment", s);
		Assert.Equal(new[] { "TimerPanel", "Level2", "Train2" }, Shown(s));
	}

	[Fact]
	public void ACrashBeforeTheFinishsInvokeKeepsTheLevelFromCompleting()
	{
		Started(1);
		// The crash comes 0.5 s after the finish, before the finish's delayed call runs, so only
		// the game-over dialog shows and nothing is saved.
		var s = Do("enter Finish", "wait 0.5", "enter ColOver", "wait 1", "show");
		Assert.Contains("GameOverDialogue", Shown(s));
		Assert.DoesNotContain("MissionCompDialogue", Shown(s));
		Assert.DoesNotContain("LevelComp", s);
	}

	[Fact]
	public void PauseResumeQuitDialogAndSceneButtons()
	{
		Started(1);
		var s = Do("click GamePlayManager.PauseFunc", "show");
		Assert.Contains("PauseDialogue", Shown(s));
		// Pausing sets the time scale to 0, so later frames advance no game time.
		Assert.Contains("time scale 0", s);
		s = Do("click GamePlayManager.PauseFunc", "show");
		Assert.DoesNotContain("PauseDialogue", Shown(s));
		Assert.Contains("time scale 1", s);
		s = Do("key Escape", "show");
		Assert.Contains("QuitDialogue", Shown(s));
		Assert.Contains("time scale 0", s);
		s = Do("click GamePlayManager.HideQuitPanel", "show");
		Assert.DoesNotContain("QuitDialogue", Shown(s));
		Assert.Contains("time scale 1", s);
		Assert.Contains("TimerPanel", Shown(Do("click GamePlayManager.RestartFunc", "wait 0.1", "show")));
		// RestartFunc reloads the level and MainMenuFunc returns to scene 0; MainMenu, reached
		// here from a level started with L1Btn, returns to scene 0 as well.
		Assert.Contains("scene: 0 MainMenu", Do("click GamePlayManager.MainMenuFunc", "wait 0.1", "show"));
		Assert.Contains("scene: 0 MainMenu", Do("click mainMenuLevelsManager.L1Btn", "wait 0.1", "click GamePlayManager.MainMenu", "wait 0.1", "show"));
	}

	[Fact]
	public void ChangeCameraSwitchesBetweenFixedAndRiderView()
	{
		Assert.Contains("camera at (0, 50, 0)", PlayLevel(1));
		// Turning off the fixed view leaves the camera at the viewer's place on the engine's
		// PlayerPosition, (100, 3, 0) for level 1.
		Assert.Contains("camera at (100, 3, 0)", Do("click GamePlayManager.ChangeCamera", "wait 0.1", "show"));
		Assert.Contains("camera at (0, 50, 0)", Do("click GamePlayManager.ChangeCamera", "wait 0.1", "show"));
	}

	[Fact]
	public void AnEngineInTheCartsTriggerTakesItOffItsTrack()
	{
		Started(1);
		// When the engine enters its own cart's trigger, the cart comes off its track, so the
		// speed slider still rises to 15 but the train does not move.
		var s = Do("enter TrainHS_eng", "tilt 0 -0.5", "wait 3", "show");
		Assert.Contains("slider Speed: 15\n", s);
		Assert.Equal(0, Mph(s));
	}

	[Fact]
	public void AdSceneMasksLayersWhileAnAdPlaysAndLeavesOnErrorOrWithoutAnAd()
	{
		Started(1);
		// 5.6 s after the crash the ad scene is up and an ad is playing, and the cull mask is no
		// longer the default -1.
		var s = Do("enter ColOver", "wait 5.6", "show");
		Assert.Contains("scene: 2 VRAdScene", s);
		Assert.Contains("Ad Started Playing", log.ToString());
		Assert.Contains("layers 1073741824", s);
		// With no ad cached, this ShowAd raises an error: the mask goes back to -1 and the scene
		// leaves within the next frames.
		Singleton<AirpushSDKManager>.VS.ShowAd();
		Assert.Contains("layers -1", Do("show"));
		Assert.Contains("scene: 1 test environment", Do("wait 0.1", "show"));
		// Loading the ad scene again with no ad ready goes straight back to play.
		SceneManager.LoadScene("VRAdScene");
		Assert.Contains("scene: 1 test environment", Do("wait 0.1", "show"));
		// The last ad request asked for type 0.
		Assert.EndsWith("Airpush: callAd(0)", log.ToString().Split('\n').Where(l => l.Contains("callAd")).Last().Trim());
	}

	[Fact]
	public void MenuShowsAnAdAfterTwoSecondsAndOnEachEscapeRelease()
	{
		Boot();
		// At 1.9 s the menu has asked Airpush for an ad but has not yet shown one through
		// AdsManager; by 2.1 s it has.
		Do("wait 1.9");
		Assert.Contains("Airpush: callAd(0)", log.ToString());
		Assert.DoesNotContain("AdsManager", log.ToString());
		Do("wait 0.2");
		Assert.Contains("AdsManager: Unity/AdMob ad shown", log.ToString());
		Do("key Escape");
		Assert.Contains("AdsManager: Unity/AdMob/Heyzap ad shown", log.ToString());
	}

	[Fact]
	public void OnlyForwardTiltChangesTheSpeed()
	{
		Started(1);
		// Forward tilt of 0.1 sets the speed, and neither a level tilt nor a backward tilt
		// (positive z) changes it.
		Assert.Contains("slider Speed: 0.1\n", Do("tilt 0 -0.1", "wait 0.1", "show"));
		Assert.Contains("slider Speed: 0.1\n", Do("tilt 0 0", "wait 0.1", "show"));
		Assert.Contains("slider Speed: 0.1\n", Do("tilt 0 0.5", "wait 0.1", "show"));
	}
}
