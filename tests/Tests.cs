/*
 * xUnit tests that load the levels Program registers, run frames and press buttons through the
 * scripts' public methods, then check panels, PlayerPrefs, banners and the ad lines in the log.
 * The engine's objects and timers, PlayerPrefs, banners and clocks are static and shared by every
 * test, so the constructor resets most of them before each test and parallel runs are turned off.
 * Console output, including the errors the engine logs from script messages, goes to log, where
 * Ads picks out the interstitial lines and some tests look for exceptions.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using admob;
using Heyzap;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test loads the scenes as the example builds them, then runs frames and presses buttons.
public class Tests
{
	StringWriter	log = new StringWriter ();

	/// <summary>
	/// LoadLevel("Test") has no builder, so it only marks the previous test's objects destroyed and
	/// leaves an empty level; Time.time is not reset and keeps growing across tests.
	/// </summary>
	public Tests ()
	{
		Program.Scenes ();
		PlayerPrefs.DeleteAll ();
		Admob.banners.Clear ();
		Time.timeScale = 1;
		Screen.sleepTimeout = 0;
		Application.LoadLevel ("Test");
		Console.SetOut (log);
		Console.SetError (log);
	}

	/// <summary>
	/// One frame after the load gives every new script Awake and Start.
	/// </summary>
	static void Load (string level)
	{
		Application.LoadLevel (level);
		Engine.Frame (0.1f);
	}

	/// <summary>
	/// Lines the ad stubs write when an interstitial is shown, in order.
	/// </summary>
	string[] Ads ()
	{
		return log.ToString ().Split ('\n').Where (line => line.StartsWith ("ad: ")).Select (line => line.Trim ()).ToArray ();
	}

	[Fact]
	public void MainMenuShowsOneInterstitialWhoseCloseEndsTheWaitThenPlayGoesOn ()
	{
		Load ("MainMenu");
		MainMenu menu = Program.Find<MainMenu> ("Menu");
		// Ten frames, within which the menu must have shown one interstitial and hidden its
		// loading panel.
		Program.Run (1, "");
		Assert.Equal (new[] { "ad: Admob interstitial" }, Ads ());
		Assert.False (menu.loading.activeSelf);
		Assert.Equal (new[] { "main1", "main2" }, Admob.banners);
		menu.Setting ();
		Assert.True (menu.controlPanel.activeSelf);
		Assert.Empty (Admob.banners);
		menu.Play ();
		Assert.Equal ("CarSelection", Application.loadedLevelName);
	}

	[Fact]
	public void EachControlChoiceSetsItsFlagsAndLoadsCarSelection ()
	{
		Load ("MainMenu");
		Program.Find<MainMenu> ("Menu").Setting ();
		// The control panel was inactive, so its script gets Awake and Start only on this frame.
		Engine.Frame (0.1f);
		ControlSelection controls = Program.Find<ControlSelection> ("ControlPanel");
		controls.SteerSelect ();
		Assert.True (ControlSelection.steering && !ControlSelection.tilt);
		controls.tiltSelect ();
		Assert.True (!ControlSelection.steering && ControlSelection.tilt);
		controls.ButtonSelect ();
		Assert.True (!ControlSelection.steering && !ControlSelection.tilt);
		Assert.Equal ("CarSelection", Application.loadedLevelName);
	}

	[Fact]
	public void CarSelectionShowsTheNextCarCirclesItAndSavesTheChoice ()
	{
		Load ("CarSelection");
		CarSelection car = Program.Find<CarSelection> ("CarSelection");
		Transform cam = car.Cam.transform;
		Vector3 start = cam.position;
		car.Next ();
		Program.Run (1, "");
		Assert.Equal ("yellow", car.playerCar.GetComponent<Renderer> ().material.mainTexture.name);
		Vector3 to = car.playerCar.transform.position - cam.position;
		// The camera stays about 6 m from the car (6 to 6.2), has moved 2.5 to 3.5 m from its
		// start, and its forward, the rotation applied to +z, points at the car within 0.1.
		Assert.InRange (to.magnitude, 6, 6.2f);
		Assert.InRange (Vector3.Distance (start, cam.position), 2.5f, 3.5f);
		Assert.InRange (Vector3.Distance (cam.rotation * new Vector3 (0, 0, 1), to * (1 / to.magnitude)), 0, 0.1f);
		car.Select ();
		Assert.Equal (1, PlayerPrefs.GetInt ("CarColor"));
		Assert.Equal ("LevelSelection", Application.loadedLevelName);
		Assert.Empty (Admob.banners);
	}

	[Fact]
	public void NextWrapsToTheFirstCarAndPreviousGoesBackToTheFirstOnly ()
	{
		Load ("CarSelection");
		CarSelection car = Program.Find<CarSelection> ("CarSelection");
		// Runs one frame first, so the texture read reflects the presses.
		Func<string> shown = () => { Engine.Frame (0.1f); return car.playerCar.GetComponent<Renderer> ().material.mainTexture.name; };
		car.Next ();
		car.Next ();
		car.Next ();
		Assert.Equal ("red", shown ());
		car.Next ();
		car.Previous ();
		Assert.Equal ("red", shown ());
		car.Previous ();
		car.Next ();
		Assert.Equal ("yellow", shown ());
	}

	[Fact]
	public void PickingALevelShowsTheInterstitialAndLoadingAndLoadsItFiveSecondsLater ()
	{
		Load ("LevelSelection");
		LevelSelection levels = Program.Find<LevelSelection> ("Levels");
		levels.LoadLevel ("Level1");
		Assert.True (levels.loading.activeSelf);
		Assert.Equal (new[] { "ad: Admob interstitial" }, Ads ());
		// 4.9 s is 49 frames, still short of the five-second load; two more frames cross it.
		Program.Run (4.9f, "");
		Assert.Equal ("LevelSelection", Application.loadedLevelName);
		Program.Run (0.2f, "");
		Assert.Equal ("Level1", Application.loadedLevelName);
		Assert.DoesNotContain ("levels1", Admob.banners);
	}

	[Theory]
	[InlineData (2)]
	[InlineData (3)]
	[InlineData (4)]
	[InlineData (5)]
	[InlineData (6)]
	[InlineData (7)]
	[InlineData (8)]
	public void EachLockIconHidesOnceItsLevelIsUnlocked (int level)
	{
		// Set before the load, so the scene's scripts read it when they start.
		PlayerPrefs.SetInt ("Lock" + level, 1);
		Load ("LevelSelection");
		for (int i = 2; i <= 8; i++)
			Assert.Equal (i != level, Program.Find ("Lock" + i).activeSelf);
	}

	[Fact]
	public void LevelHudShowsTheCarColourCountsDownPausesAndFails ()
	{
		PlayerPrefs.SetInt ("CarColor", 2);
		Load ("Level1");
		GuiManager gui = Program.Find<GuiManager> ("Canvas");
		Assert.Equal ("blue", gui.carBody.GetComponent<Renderer> ().material.mainTexture.name);
		// After one 0.1 s frame of the 120 s countdown the label reads 119.
		Assert.Equal ("119", gui.failTime.text);
		gui.Pause ();
		// Two paused seconds leave the label at 119; after resuming, two more bring it to 117.
		Program.Run (2, "");
		Assert.Single (Ads ());
		Assert.True (gui.PausePanel.activeSelf);
		Assert.Equal ("119", gui.failTime.text);
		Assert.Equal (new[] { "pause1", "pause2" }, Admob.banners);
		gui.Resume ();
		Program.Run (2, "");
		Assert.Equal ("117", gui.failTime.text);
		Assert.False (gui.PausePanel.activeSelf);
		// 0.05 s left, so the next frame runs the countdown out.
		gui.timer = 0.05f;
		Program.Run (1, "");
		Assert.True (gui.levelFail.activeSelf);
		Assert.Equal (new[] { "fail1", "fail2" }, Admob.banners);
		gui.Restart ();
		// Restart reloads the level; this frame starts the new scripts, whose fail panel is hidden
		// again.
		Engine.Frame (0.1f);
		Assert.False (Program.Find<GuiManager> ("Canvas").levelFail.activeSelf);
		Assert.Equal ("Level1", Application.loadedLevelName);
		Assert.Equal (new[] { "gamePlay" }, Admob.banners);
	}

	[Theory]
	[InlineData (0, "Heyzap")]
	[InlineData (1, "Unity Ads")]
	[InlineData (2, "StartApp")]
	public void TheFailInterstitialIsHeyzapElseUnityAdsElseStartApp (int usedUp, string shown)
	{
		Load ("Level1");
		// The stub's Show clears ready, so each SDK shown here is used up and the fail
		// interstitial falls to the next; the log is then cleared so only that show counts.
		if (usedUp > 0)
			HZInterstitialAd.Show ();
		if (usedUp > 1)
			Advertisement.Show ();
		log.GetStringBuilder ().Clear ();
		Program.Find<GuiManager> ("Canvas").timer = 0;
		Program.Run (1, "");
		Assert.Equal (new[] { "ad: " + shown + " interstitial" }, Ads ());
	}

	[Fact]
	public void PedalsStartForwardAndSwap ()
	{
		Load ("Level1");
		ControlesScript pedals = Program.Find<ControlesScript> ("Canvas");
		Assert.True (pedals.forwardImg.activeSelf && pedals.accelator.activeSelf && !pedals.reverseImg.activeSelf && !pedals.reversepadal.activeSelf);
		// SleepTimeout.NeverSleep; the constructor set 0, so the level's scripts set it.
		Assert.Equal (-1, Screen.sleepTimeout);
		pedals.Forwarding ();
		Assert.True (!pedals.forwardImg.activeSelf && !pedals.accelator.activeSelf && pedals.reverseImg.activeSelf && pedals.reversepadal.activeSelf);
		pedals.Reversing ();
		Assert.True (pedals.forwardImg.activeSelf && pedals.accelator.activeSelf && !pedals.reverseImg.activeSelf && !pedals.reversepadal.activeSelf);
	}

	[Fact]
	public void AtAStopFourPassengersBoardAndTheBusGoesOn22SecondsLater ()
	{
		// No frame is run here; Until runs them. Moving FinalStopMark to z 60 moves its child
		// FinalSpawn with it, to (4, 0, 59), so the second stop comes after 20 m instead of 80.
		Application.LoadLevel ("Level1");
		Program.Find ("FinalStopMark").transform.position = new Vector3 (0, 0, 60);
		STopPoints stops = Program.Find<STopPoints> ("Scripts");
		Rigidbody bus = Program.Find<Rigidbody> ("Bus");
		Animation door = Program.Find<Animation> ("Door");
		Program.Until ("", () => bus.constraints != RigidbodyConstraints.None);
		float stopped = Time.time;
		// The bus is caught 1 to 1.5 m short of the stop point at z 40.
		Assert.InRange (Vector3.Distance (bus.transform.position, stops.stopPoints [0].position), 1, 1.5f);
		Assert.Equal ("DoorOpen", door.clip);
		Assert.Equal (stops.shootSound, stops.GetComponent<AudioSource> ().clip);
		Assert.True (stops.animCamer.enabled && !stops.rccCam.enabled);
		Program.Run (3, "");
		// Three seconds after the stop one passenger is in the level.
		Assert.Equal (1, Program.Humans ());
		Program.Until ("", () => stops.passIndex == 5 && Program.Humans () == 0);
		Assert.Equal (0, Program.Humans ());
		Program.Until ("", () => stops.currentIndex == 1);
		// 22 to 25 s pass between stopping and moving on.
		Assert.InRange (Time.time - stopped, 22, 25);
		Assert.Equal ("doorClose", door.clip);
		Assert.Equal (RigidbodyConstraints.None, bus.constraints);
		Program.Run (2.1f, "");
		Assert.True (stops.rccCam.enabled && !stops.animCamer.enabled);
		Program.Until ("", () => bus.constraints != RigidbodyConstraints.None);
		Program.Run (3, "");
		Assert.Equal (1, Program.Humans ());
		// Still at the second stop 13 s after reaching it.
		Program.Run (10, "");
		Assert.Equal (1, stops.currentIndex);
		Program.Until ("", () => stops.currentIndex == 2);
		Program.Run (1, "");
		// The engine logs exceptions thrown by script messages through Console.Error, which the
		// constructor redirected to log.
		Assert.DoesNotContain ("Exception", log.ToString ());
	}

	/// <summary>
	/// Distances on either side of the 1 to 1.5 m band; the Driver is off, so the bus stays where
	/// it is put.
	/// </summary>
	[Theory]
	[InlineData (0.5f)]
	[InlineData (2)]
	public void ABusOutside1To1Point5MetresOfTheStopIsNotStopped (float distance)
	{
		Application.LoadLevel ("Level1");
		Program.Find<Driver> ("Bus").enabled = false;
		Program.Find ("Bus").transform.position = new Vector3 (0, 0, 40 - distance);
		Engine.Frame (0.1f);
		Assert.Equal (RigidbodyConstraints.None, Program.Find<Rigidbody> ("Bus").constraints);
		Assert.Null (Program.Find<Animation> ("Door").clip);
	}

	[Fact]
	public void BothGatesOpenOnceWhenTheBusComesWithin8Metres ()
	{
		Application.LoadLevel ("Level1");
		Program.Find<Driver> ("Bus").enabled = false;
		Transform bus = Program.Find ("Bus").transform;
		// The gate is at z 20, so z 11.9 is 8.1 m away and z 12.1 is 7.9 m; the second frame in
		// range checks that the gates open only once.
		bus.position = new Vector3 (0, 0, 11.9f);
		Engine.Frame (0.1f);
		Assert.Equal (0, Program.Find<Animation> ("Gate1").plays);
		bus.position = new Vector3 (0, 0, 12.1f);
		Engine.Frame (0.1f);
		Engine.Frame (0.1f);
		Assert.Equal ("gateAnim", Program.Find<Animation> ("Gate1").clip);
		Assert.Equal ("GateAnim2", Program.Find<Animation> ("Gate2").clip);
		Assert.Equal (1, Program.Find<Animation> ("Gate1").plays);
		Assert.Equal (1, Program.Find<Animation> ("Gate2").plays);
	}

	[Fact]
	public void AtTheFinalStopAPassengerWalksOutAndTheNextLevelIsUnlocked ()
	{
		Application.LoadLevel ("Level1");
		PassengerUnload end = Program.Find<PassengerUnload> ("FinalStop");
		// Scripts going inactive marks arrival at the final stop.
		Program.Until ("", () => !end.Scripts.activeSelf);
		Assert.Equal (RigidbodyConstraints.FreezeAll, Program.Find<Rigidbody> ("Bus").constraints);
		Assert.Equal ("DoorOpen", end.door.GetComponent<Animation> ().clip);
		Assert.True (end.AnimCamera.enabled && !end.rccCamera.enabled);
		Assert.True (end.firstPos.GetComponent<InBusUnLoad> ().enabled && !end.firstPos.GetComponent<InBusScript> ().enabled);
		Program.Until ("", () => Program.Find ("CompletePanel").activeSelf);
		Assert.True (Program.Find ("CompletePanel").activeSelf);
		Assert.Equal (1, Program.Humans ());
		Assert.Equal (1, PlayerPrefs.GetInt ("Lock2"));
		Assert.Equal (new[] { "com1", "com2" }, Admob.banners);
		Assert.Single (Ads ());
		GuiManager gui = Program.Find<GuiManager> ("Canvas");
		// After completion, running the countdown out must not show the fail panel.
		gui.timer = 0.05f;
		Program.Run (1, "");
		Assert.False (gui.levelFail.activeSelf);
		Assert.DoesNotContain ("Exception", log.ToString ());
	}

	[Theory]
	[InlineData ("Level1", 2)]
	[InlineData ("Level2", 3)]
	[InlineData ("Level3", 4)]
	[InlineData ("Level4", 5)]
	[InlineData ("Level5", 6)]
	[InlineData ("Level6", 7)]
	[InlineData ("Level7", 8)]
	[InlineData ("Level8", 0)]
	public void CompletingALevelUnlocksTheNextOneOnly (string level, int unlocked)
	{
		Load (level);
		InBusUnLoad unload = Program.Find<InBusUnLoad> ("Inside");
		// Enabled here and given a frame to start before the static completed flag is set.
		unload.enabled = true;
		Engine.Frame (0.1f);
		InBusUnLoad.completed = true;
		Engine.Frame (0.1f);
		for (int i = 2; i <= 8; i++)
			Assert.Equal (i == unlocked ? 1 : 0, PlayerPrefs.GetInt ("Lock" + i));
	}

	[Fact]
	public void SettingsLabelsShowTheSliderValue ()
	{
		Load ("MainMenu");
		Program.Find<SliderTextShow> ("Volume").ShowValue (75);
		Assert.Equal ("75 %", Program.Find<Text> ("Volume").text);
		SliderTextShowText gear = Program.Find<SliderTextShowText> ("Gear"), drive = Program.Find<SliderTextShowText> ("Drive");
		// Each value sets both labels, e.g. 1 gives "AUTO" for gear and "FWD" for drive.
		string[] shown = new[] { 1, 2, 3 }.Select (v => { gear.ShowValue (v); drive.ShowValue (v); return Program.Find<Text> ("Gear").text + " " + Program.Find<Text> ("Drive").text; }).ToArray ();
		Assert.Equal (new[] { "AUTO FWD", "MANUAL RWD", "MANUAL AWD" }, shown);
	}
}
