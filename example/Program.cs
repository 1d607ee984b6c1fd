// The example: does Unity's part for the scripts of src/. For each level that they load it
// builds the objects that the scene would hold, with the scripts on them and their fields set
// as the inspector would (textures and sounds are blank placeholders); then it runs frames,
// presses the buttons, drives the bus and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using admob;

public class Program
{
	/// <summary>
	/// Set by each scene builder to describe that scene's state; Say calls it, so a level must be
	/// loaded before the first step is printed.
	/// </summary>
	static Func<string>		view;
	/// <summary>
	/// Every panel made by Panel, across all loads; the list is never cleared, but LoadLevel marks
	/// old objects destroyed, so the activeInHierarchy filter in Say drops them.
	/// </summary>
	static List<GameObject>	ui = new List<GameObject> ();
	/// <summary>
	/// Shared by the car selection scene and the level's GuiManager, so a saved CarColor index
	/// picks the same texture in both, e.g. 2 gives blue.
	/// </summary>
	static Texture[]		colors = { new Texture { name = "red" }, new Texture { name = "yellow" }, new Texture { name = "blue" } };

	static void Main ()
	{
		Scenes ();
		// LoadLevel runs MainMenuScene at once; the single frame of Run then gives the new scripts
		// Awake and Start.
		Application.LoadLevel ("MainMenu");
		Run (0.1f, "MainMenu starts");
		MainMenu menu = Find<MainMenu> ("Menu");
		Press (menu, "MoreGames");
		Press (menu, "RateUs");
		Press (menu, "Setting");
		Press (Find<ControlSelection> ("ControlPanel"), "tiltSelect");
		Console.WriteLine ("controls: steering " + ControlSelection.steering + ", tilt " + ControlSelection.tilt);
		CarSelection car = Find<CarSelection> ("CarSelection");
		foreach (string button in new[] { "Next", "Next", "Next", "Previous", "Previous" })
			Press (car, button);
		Press (car, "Select");
		Console.WriteLine ("CarColor saved: " + PlayerPrefs.GetInt ("CarColor"));
		// The level loads five seconds after the press, so 5.2 s (52 frames) is enough for Level1
		// to be built and started.
		Press (Find<LevelSelection> ("Levels"), "LoadLevel", "Level1");
		Run (5.2f, "5 s later");

		Press (Find<ControlesScript> ("Canvas"), "Forwarding");
		Press (Find<ControlesScript> ("Canvas"), "Reversing");
		// The bus starts at z 0 and the Driver moves it at 4 m/s toward the first stop, past the
		// gate at z 20.
		Until ("the bus passes the gate", () => Find<Animation> ("Gate1").plays > 0);
		// Arrival at a stop shows only as constraints on the bus's Rigidbody, which also makes the
		// Driver stop moving it.
		Until ("the bus reaches the stop", () => Find<Rigidbody> ("Bus").constraints != RigidbodyConstraints.None);
		Run (3, "3 s later");
		Until ("five passengers boarded", () => Find<STopPoints> ("Scripts").passIndex == 5 && Humans () == 0);
		Until ("22 s after the stop", () => Find<Animation> ("Door").clip == "doorClose");
		Run (2.1f, "2 s later");
		Press (Find<GuiManager> ("Canvas"), "Pause");
		Run (1, "1 s later");
		Press (Find<GuiManager> ("Canvas"), "Resume");
		// The Scripts object going inactive marks arrival at the final stop.
		Until ("the bus reaches the final stop", () => !Find ("Scripts").activeSelf);
		Until ("a passenger walks out", () => Find ("CompletePanel").activeSelf);
		Press (Find<GuiManager> ("Canvas"), "Next");

		Press (Find<LevelSelection> ("Levels"), "LoadLevel", "Level1");
		Run (5.2f, "5 s later, the bus stays put");
		// With the Driver off the bus never moves, so only the 120 s countdown can end the level;
		// at 0.1 s a frame that is about 1200 frames, inside the 3000-frame cap of Until.
		Find<Driver> ("Bus").enabled = false;
		Until ("the countdown runs out", () => Find ("FailPanel").activeSelf);
		Press (Find<GuiManager> ("Canvas"), "Restart");
		Press (Find<GuiManager> ("Canvas"), "mainMenu");

		Press (Find<SliderTextShow> ("Volume"), "ShowValue", 75f);
		foreach (float value in new float[] { 1, 2 })
			Press (Find<SliderTextShowText> ("Gear"), "ShowValue", value);
		foreach (float value in new float[] { 1, 2, 3 })
			Press (Find<SliderTextShowText> ("Drive"), "ShowValue", value);
	}

	public static void Scenes ()
	{
		// Application.LoadLevel runs the entry for the level's name; a name with no entry, such as
		// the tests' "Test", loads an empty level.
		Engine.scenes ["MainMenu"] = MainMenuScene;
		Engine.scenes ["CarSelection"] = CarScene;
		Engine.scenes ["LevelSelection"] = LevelsScene;
		// All eight levels get the same layout from one builder.
		for (int i = 1; i <= 8; i++)
			Engine.scenes ["Level" + i] = LevelScene;
	}

	static void MainMenuScene ()
	{
		MainMenu menu = Add<MainMenu> ("Menu");
		menu.loading = Panel ("Loading", false);
		menu.controlPanel = Panel ("ControlPanel", false);
		menu.controlPanel.AddComponent<ControlSelection> ();
		Add<Text> ("Volume").gameObject.AddComponent<SliderTextShow> ().add = " %";
		Add<Text> ("Gear").gameObject.AddComponent<SliderTextShowText> ().type = SliderTextShowText.Type.GearType;
		Add<Text> ("Drive").gameObject.AddComponent<SliderTextShowText> ().type = SliderTextShowText.Type.DrivingType;
		view = () => "labels: " + string.Join (" / ", new[] { "Volume", "Gear", "Drive" }.Select (n => Find<Text> (n).text));
	}

	static void CarScene ()
	{
		CarSelection car = Add<CarSelection> ("CarSelection");
		car.carTextures = colors;
		car.playerCar = Make ("Car");
		car.playerCar.AddComponent<Renderer> ();
		// The car is at the origin, so the camera starts 6 m from it along z.
		car.Cam = Make ("Camera", null, 0, -6);
		view = () => "car " + car.playerCar.GetComponent<Renderer> ().material.mainTexture + ", camera at " + car.Cam.transform.position;
	}

	static void LevelsScene ()
	{
		LevelSelection levels = Add<LevelSelection> ("Levels");
		// Field lockN gets the icon of level N+1, e.g. lock1 holds Lock2; GetField finds only a
		// public field of that exact name.
		for (int i = 1; i <= 7; i++)
			typeof (LevelSelection).GetField ("lock" + i).SetValue (levels, Panel ("Lock" + (i + 1), true));
		levels.loading = Panel ("Loading", false);
		view = () => "";
	}

	// Level1 ... Level8: the bus drives along z past the gate to a bus stop, then to the final stop.
	static void LevelScene ()
	{
		// Prefab takes each passenger out of the level, so these templates get no frames or
		// collisions and are not counted by Humans; only their clones, which keep the tag Human,
		// are.
		GameObject[] passengers = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			passengers [i] = Engine.Prefab (Make ("Passenger" + i));
			passengers [i].tag = "Human";
			passengers [i].AddComponent<Animation> ();
			passengers [i].AddComponent<Collider> ().radius = 0.3f;
		}
		GameObject bus = Make ("Bus");
		bus.tag = "Player";
		bus.AddComponent<Rigidbody> ();
		bus.AddComponent<Collider> ().radius = 1;
		// Child of the bus whose Renderer GuiManager colours.
		GameObject body = Make ("Body", bus);
		body.AddComponent<Renderer> ();
		GameObject door = Make ("Door", bus, 1);
		door.AddComponent<Animation> ();
		// Trigger inside the bus, 0.5 m off its centre, with the default radius 0.5.
		InBusScript inBus = Add<InBusScript> ("Inside", bus, 0.5f);
		inBus.gameObject.AddComponent<Collider> ();
		inBus.incoming = new List<GameObject> ();
		// Two seats at x -1, one metre ahead of the bus centre and one behind, each with a 0.3 m
		// trigger.
		inBus.nextPos = new Transform[] { Add<DestroyPassenger> ("Seat1", bus, -1, 1).transform, Add<DestroyPassenger> ("Seat2", bus, -1, -1).transform };
		foreach (Transform seat in inBus.nextPos)
			seat.gameObject.AddComponent<Collider> ().radius = 0.3f;
		InBusUnLoad unload = inBus.gameObject.AddComponent<InBusUnLoad> ();
		unload.incoming = new List<GameObject> ();
		// Exit lies 1 m from CompleteTrigger at (3, 117), near the final stop.
		unload.nextPos = Make ("Exit", null, 4, 117).transform;
		Camera rcc = Add<Camera> ("DrivingCamera"), anim = Add<Camera> ("AnimationCamera");

		STopPoints stops = Add<STopPoints> ("Scripts");
		stops.gameObject.AddComponent<AudioSource> ();
		stops.shootSound = new AudioClip { name = "door sound" };
		// Stops at z 40 and z 120; at 4 m/s the bus needs about 10 s to reach the first one from z
		// 0.
		GameObject stop = Make ("Stop1", null, 0, 40), last = Make ("FinalStopMark", null, 0, 120);
		stops.stopPoints = new Transform[] { stop.transform, last.transform };
		stops.SpawnPoints = new GameObject[] { Make ("StopSpawn", stop, 4, 39), Make ("FinalSpawn", last, 4, 119) };
		stops.characters = passengers;
		stops.Bus = bus.transform;
		stops.door = door;
		// The door also serves as BusPoint.
		stops.BusPoint = door;
		// 0.5 m left of the bus centre; the final stop's unload spawns there too.
		stops.inSpawnPoints = Make ("InSpawn", bus, -0.5f);
		stops.rccCam = rcc;
		stops.animCamer = anim;
		bus.AddComponent<Driver> ().stops = stops;

		GateManager gate = Add<GateManager> ("Gate", null, 0, 20);
		gate.bus = bus;
		gate.gatePoint = gate.gameObject;
		gate.gate1 = Add<Animation> ("Gate1").gameObject;
		gate.gate2 = Add<Animation> ("Gate2").gameObject;

		PassengerUnload end = Add<PassengerUnload> ("FinalStop", null, 0, 120);
		// Radius 2 plus the bus's 1 means the trigger fires once the bus is within 3 m, at about z
		// 117.
		end.gameObject.AddComponent<Collider> ().radius = 2;
		end.passengers = passengers;
		end.spawnPoint = stops.inSpawnPoints;
		end.firstPos = inBus.gameObject;
		end.Scripts = stops.gameObject;
		end.door = door;
		end.completeCube = Make ("CompleteTrigger", null, 3, 117);
		end.completeCube.AddComponent<Collider> ();
		// One panel is shared by LevelComplete and InBusUnLoad as their complete panel.
		end.completeCube.AddComponent<LevelComplete> ().levelComplete = unload.gameComplete = Panel ("CompletePanel", false);
		end.rccCamera = rcc;
		end.AnimCamera = anim;

		GuiManager gui = Add<GuiManager> ("Canvas");
		gui.PausePanel = Panel ("PausePanel", false);
		gui.levelFail = Panel ("FailPanel", false);
		gui.carColors = colors;
		gui.carBody = body;
		gui.failTime = Add<Text> ("Countdown");
		gui.timer = 120;
		ControlesScript pedals = gui.gameObject.AddComponent<ControlesScript> ();
		pedals.forwardImg = Panel ("ForwardIcon", true);
		pedals.reverseImg = Panel ("ReverseIcon", true);
		pedals.accelator = Panel ("ForwardPedal", true);
		pedals.reversepadal = Panel ("ReversePedal", true);

		view = () => string.Format ("countdown {0}, time scale {1}, body {2}, bus at {3} {4}, door {5} {6}, gates {7} {8}, {9} camera, passengers {10}, Lock2 {11}",
			gui.failTime.text, Time.timeScale, body.GetComponent<Renderer> ().material.mainTexture, bus.transform.position,
			bus.GetComponent<Rigidbody> ().constraints, door.GetComponent<Animation> ().clip, stops.GetComponent<AudioSource> ().clip,
			gate.gate1.GetComponent<Animation> ().clip, gate.gate2.GetComponent<Animation> ().clip, rcc.enabled ? "driving" : "animation",
			Humans (), PlayerPrefs.GetInt ("Lock2"));
	}

	/// <summary>
	/// The parent is set before the position, so x and z are world coordinates; the stub Transform
	/// then keeps the offset from the parent, and the child follows it.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, float x = 0, float z = 0)
	{
		GameObject go = new GameObject (name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.position = new Vector3 (x, 0, z);
		return go;
	}

	static T Add<T> (string name, GameObject parent = null, float x = 0, float z = 0) where T : Component, new()
	{
		return Make (name, parent, x, z).AddComponent<T> ();
	}

	// A panel, icon or pedal, shown in each step's line while active.
	static GameObject Panel (string name, bool active)
	{
		GameObject go = Make (name);
		go.SetActive (active);
		ui.Add (go);
		return go;
	}

	/// <summary>
	/// Searches only the loaded level's objects, so prefab templates and objects of earlier loads
	/// are not found; First throws InvalidOperationException when no name matches and takes the
	/// earliest when several do.
	/// </summary>
	public static GameObject Find (string name)
	{
		return Engine.objects.First (go => go.name == name);
	}

	/// <summary>
	/// Null when the object has no component of type T.
	/// </summary>
	public static T Find<T> (string name)
	{
		return Find (name).GetComponent<T> ();
	}

	public static int Humans ()
	{
		return GameObject.FindGameObjectsWithTag ("Human").Length;
	}

	/// <summary>
	/// Calls the public method named button by reflection, then runs one frame so the line printed
	/// shows the press and the frame's reactions; an exception from the method reaches the caller
	/// wrapped in TargetInvocationException.
	/// </summary>
	static void Press (Component script, string button, params object[] args)
	{
		script.GetType ().GetMethod (button).Invoke (script, args);
		Run (0.1f, button + " " + string.Join (" ", args));
	}

	/// <summary>
	/// Runs round(seconds × 10) frames of 0.1 s, e.g. 5.2 gives 52; the time scale shrinks each
	/// frame's deltaTime, so frames run while paused do not advance Time.time.
	/// </summary>
	public static void Run (float seconds, string step)
	{
		for (int i = 0; i < Math.Round (seconds * 10); i++)
			Engine.Frame (0.1f);
		Say (step);
	}

	/// <summary>
	/// Checks the condition before each frame and gives up after 3000 frames (300 s) even if it
	/// never holds; the step is printed either way.
	/// </summary>
	public static void Until (string step, Func<bool> done)
	{
		for (int i = 0; i < 3000 && !done (); i++)
			Engine.Frame (0.1f);
		Say (step);
	}

	/// <summary>
	/// One line per step: the step, level, game time, active panels, the scene's view and the
	/// banners shown.
	/// </summary>
	static void Say (string step)
	{
		Console.WriteLine ("{0} [{1}, {2:0.0} s]: shown: {3}; {4}; banners: {5}", step, Application.loadedLevelName, Time.time,
			string.Join (" ", ui.Where (go => go.activeInHierarchy)), view (), string.Join (" ", Admob.banners));
	}
}

// Stands in for the bus's car controller, which is not part of this project: it drives the bus
// towards the current stop while the bus is free and the stop scripts run.
public class Driver : MonoBehaviour
{
	public STopPoints	stops;

	/// <summary>
	/// Moves 4 m per second of scaled time (0.4 m per 0.1 s frame) toward the current stop, and
	/// only while no constraints hold the bus, the stop scripts are active and a stop remains.
	/// </summary>
	void Update ()
	{
		if (GetComponent<Rigidbody> ().constraints == RigidbodyConstraints.None && stops.gameObject.activeSelf && stops.currentIndex < stops.stopPoints.Length)
			transform.position = Vector3.MoveTowards (transform.position, stops.stopPoints [stops.currentIndex].position, 4 * Time.deltaTime);
	}
}
