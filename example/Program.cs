// The start: does Unity's part for the game's scripts. It builds the three scenes as their scene
// files would (art is blank), runs the frames and hands in the player's input, one command a line:
// wait SECONDS, key NAME, tilt X Z, click Component.Method, enter NAME, exit NAME, show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ZenFulcrum.Track;

public static class Program
{
	// Panels, dialogs, buttons, levels and trains: what show lists while they are active.
	static readonly HashSet<GameObject> shown = new HashSet<GameObject>();

	public static void Main()
	{
		// Builds and loads scene 0 before the first command is read, so the menu exists even if
		// the first line is quit.
		Start();
		string line;
		// Both Application.Quit and the quit command set Engine.quitting; the loop also ends when
		// standard input runs out.
		while (!Engine.quitting && (line = Console.ReadLine()) != null)
		{
			// A bad command, such as one with a missing word, an unknown key name or a click that
			// finds no live component, throws here and is printed as one line starting with "? "
			// instead of ending the program.
			try { Console.Write(Run(line)); }
			catch (Exception e) { Console.WriteLine("? " + e.Message); }
		}
	}

	public static void Start()
	{
		// Makes float.Parse read "0.5" and Show print "0.5" whatever the machine's culture is.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// This order is the build order: index 0 is the menu, 1 the levels and 2 the ad scene, and
		// Application.LoadLevel and Show use these indexes.
		Engine.Start(("MainMenu", MainMenu), ("test environment", Play), ("VRAdScene", AdScene));
	}

	public static string Run(string line)
	{
		// Words are split on single spaces, so two spaces in a row leave an empty word and shift
		// the arguments after it.
		var w = line.Split(' ');
		switch (w[0])
		{
			case "wait": Engine.Wait(float.Parse(w[1])); break;
			case "key": Engine.Key(Enum.Parse<KeyCode>(w[1])); break;
			case "tilt": Input.acceleration = new Vector3(float.Parse(w[1]), 0, float.Parse(w[2])); break;
			case "click":
				var m = w[1].Split('.');
				// Takes the first behaviour whose class name matches exactly, across active
				// objects in creation order, and calls the method with no arguments, whatever its
				// access.
				Engine.Send(Live().SelectMany(o => o.GetComponents<MonoBehaviour>()).First(b => b.GetType().Name == m[0]), m[1]);
				break;
			case "enter":
			case "exit":
				// Every behaviour on the first active object of that name gets the message, with
				// the collider of the first active TrainHS_eng as the other side; in the play
				// scene only the chosen level's train is active, so that collider is the player's
				// engine.
				Engine.Contact(Find(w[1]), Find("TrainHS_eng").GetComponent<Collider>(), w[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit");
				break;
			case "show": return Show();
			case "quit": Engine.quitting = true; break;
			default: return "commands: wait SECONDS, key NAME, tilt X Z, click Component.Method, enter NAME, exit NAME, show, quit\n";
		}
		return "";
	}

	/// <summary>
	/// Objects under a hidden parent are skipped as well, so click, enter, exit and Find never
	/// reach UI or levels that are switched off.
	/// </summary>
	static IEnumerable<GameObject> Live() { return Engine.objects.Where(o => o.activeInHierarchy); }

	/// <summary>
	/// First throws InvalidOperationException when no active object has the name.
	/// </summary>
	public static GameObject Find(string name) { return Live().First(o => o.name == name); }

	static string Show()
	{
		var s = "scene: " + Application.loadedLevel + " " + Engine.scenes[Application.loadedLevel].name
			+ "\nshown: " + string.Join(" ", Live().Where(shown.Contains).Select(o => o.name));
		// Components are read in object order and then in the order they were added, which sets
		// the line order of the report.
		foreach (var c in Live().SelectMany(o => o.GetComponents<Component>()))
		{
			if (c is Text t) s += "\ntext " + c.gameObject.name + ": " + t.text;
			if (c is Slider slider) s += "\nslider " + c.gameObject.name + ": " + slider.value;
			if (c is AudioSource a && a.clip) s += "\nclip: " + a.clip.name;
			if (c is Track track && track.NextTrack) s += "\ntrack " + c.gameObject.name + " -> " + track.NextTrack.gameObject.name;
		}
		// Camera.main must find an active, enabled camera in the scene; otherwise this line throws
		// and Main prints the error.
		return s + "\ncamera at " + Camera.main.transform.position + ", layers " + Camera.main.cullingMask
			+ "\nvolume " + AudioListener.volume + ", time scale " + Time.timeScale
			+ "\nprefs: " + (File.Exists(PlayerPrefs.path) ? string.Join(" ", File.ReadAllLines(PlayerPrefs.path)) : "") + "\n";
	}

	static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged")
	{
		var o = new GameObject(name) { tag = tag };
		// The parent is assigned after the object is made at the origin, so the child keeps world
		// position zero under any parent.
		o.transform.parent = parent ? parent.transform : null;
		return o;
	}

	/// <summary>
	/// UI objects start hidden unless active is true, and each one is registered so that Show lists
	/// it while it is on.
	/// </summary>
	static GameObject Ui(string name, GameObject parent = null, bool active = false)
	{
		var o = Obj(name, parent);
		o.SetActive(active);
		shown.Add(o);
		return o;
	}

	/// <summary>
	/// The position is set after parenting and is a world position: At("PlayerPosition", 100, 3,
	/// engine) puts it at (100, 3, 0) wherever the engine stands.
	/// </summary>
	static Transform At(string name, float x, float y, GameObject parent = null)
	{
		var t = Obj(name, parent).transform;
		t.position = new Vector3(x, y, 0);
		return t;
	}

	static Slider NewSlider(string name, GameObject parent, float value)
	{
		var s = Obj(name, parent).AddComponent<Slider>();
		s.value = value;
		return s;
	}

	static Track Branch(string name, GameObject level)
	{
		var branch = Obj(name, level);
		branch.AddComponent<MeshCollider>();
		return branch.AddComponent<Track>();
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	static void MainMenu()
	{
		// The MainCamera tag is what lets Camera.main find this camera.
		var cam = Obj("Main Camera", null, "MainCamera");
		cam.AddComponent<Camera>();
		var m = Obj("MainMenuManager").AddComponent<MainMenuManager>();
		m.gameObject.AddComponent<AudioSource>();
		m.CameraScript = cam.AddComponent<VehicleCameraController>();
		// These are the three stops the menu camera moves between: x of 10, 20 and 30, all at
		// height 5.
		m.camPos1 = At("camPos1", 10, 5);
		m.camPos2 = At("camPos2", 20, 5);
		m.camPos3 = At("camPos3", 30, 5);
		m.soundOn = Ui("soundOn", null, true);
		m.soundOff = Ui("soundOff", null, true);
		m.tick = Clip("tick");
		m.LevelsPanel = Ui("LevelsPanel");
		m.MainMenuBtn = Ui("MainMenuBtn", null, true);
		m.QuitPanel = Ui("QuitPanel");
		m.HelpDialogue = Ui("HelpDialogue");
		var l = Obj("LevelsManager").AddComponent<mainMenuLevelsManager>();
		l.gameObject.AddComponent<AudioSource>();
		l.tick = m.tick;
		l.LoadingPanel = Ui("LoadingPanel");
		// The fields level2 to level14 and their Lock twins are set by name through reflection,
		// with each level button hidden and each lock visible under LevelsPanel; level 1 has no
		// field here. GetField gives null for a name it cannot find, so a renamed field makes
		// SetValue throw.
		for (int n = 2; n <= 14; n++)
		{
			typeof(mainMenuLevelsManager).GetField("level" + n).SetValue(l, Ui("level" + n, m.LevelsPanel));
			typeof(mainMenuLevelsManager).GetField("level" + n + "Lock").SetValue(l, Ui("level" + n + "Lock", m.LevelsPanel, true));
		}
		Obj("AdShowManager").AddComponent<AdShowManager>();
		Obj("VRAdLoading").AddComponent<VRAdLoadingScript>();
	}

	static void Play()
	{
		var g = Obj("GamePlayManager").AddComponent<GamePlayManager>();
		g.gameObject.AddComponent<AudioSource>().clip = Clip("startSound");
		g.brakeSound = Clip("brakeSound");
		g.engineSound = Clip("engineSound");
		g.PauseDialogue = Ui("PauseDialogue");
		g.GameOverDialogue = Ui("GameOverDialogue");
		g.MissionCompDialogue = Ui("MissionCompDialogue");
		g.MLCSDialogue = Ui("MLCSDialogue");
		g.QuitDialogue = Ui("QuitDialogue");
		g.GvrViewerMain = Obj("GvrViewerMain");
		// The camera sits under GvrViewerMain, so moving the viewer moves the camera with it.
		var cam = Obj("Main Camera", g.GvrViewerMain, "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<StereoController>();
		// OutsideView at (0, 50, 0) is the fixed view the camera holds until ChangeCam turns it
		// off.
		cam.AddComponent<VehicleCameraController>().targetFixedPosition = At("OutsideView", 0, 50);
		g.UI = Obj("UI");
		var d = Obj("DeviceInputManager").AddComponent<DeviceInputManager>();
		d.MainUI = Ui("MainUI", g.UI, true);
		g.Controls = Ui("Controls", d.MainUI, true);
		// One slider starting at 0.5 is shared by the gameplay manager and the input manager.
		g.CR = d.CR = NewSlider("CR", g.Controls, 0.5f);
		d.speedSlider = NewSlider("Speed", g.Controls, 0);
		var mph = Obj("MPH", d.MainUI).AddComponent<Text>();
		d.TimerPanel = Ui("TimerPanel", g.UI, true);
		d.TimerText = Obj("TimerText", d.TimerPanel).AddComponent<Text>();
		// The countdown text starts at "10".
		d.TimerText.text = "10";
		// Both arrays are indexed by level number minus one, so level n is Levels[n - 1] and its
		// train is PlayerPos[n - 1].
		g.Levels = new GameObject[14];
		g.PlayerPos = new GameObject[14];
		for (int n = 1; n <= 14; n++)
		{
			// Every level is built but hidden; the tests see only the chosen one shown.
			var level = g.Levels[n - 1] = Ui("Level" + n);
			var first = Obj("StartTrack", level).AddComponent<Track>();
			var junction = Obj("Junction", level).AddComponent<Track>();
			var changer = junction.gameObject.AddComponent<TrackChanger>();
			changer.TrackLeft = Branch("LeftTrack", level);
			changer.TrackRight = Branch("RightTrack", level);
			// twoTracks sits on the start track and holds its level number and the junction as the
			// track it leads to.
			var two = first.gameObject.AddComponent<twoTracks>();
			two.LevelLoaded = n;
			two.track = junction;
			// The enter and exit commands reach the ColOver, Finish and Station objects by these
			// names.
			Obj("ColOver", level, "ColOver").AddComponent<CollDetection>();
			Obj("Finish", level).AddComponent<FinishPoint>();
			Obj("Station", level).AddComponent<stationTrig>();

			// Each level has its own engine named TrainHS_eng under a hidden Train object, which
			// is why Find and enter take the first active one.
			var engine = Obj("TrainHS_eng", g.PlayerPos[n - 1] = Ui("Train" + n), "TrEngine");
			engine.AddComponent<Collider>();
			engine.AddComponent<Rigidbody>();
			engine.AddComponent<TrackCart>().CurrentTrack = first;
			var car = engine.AddComponent<TrackCarController>();
			car.speedSlider = d.speedSlider;
			car.velocityTxt = mph;
			// Both markers are children of the engine; with the engine at the origin, level n's
			// PlayerPosition is at (100n, 3, 0) and its CanvasPosition at (100n, 4, 0).
			At("PlayerPosition", 100 * n, 3, engine);
			At("CanvasPosition", 100 * n, 4, engine);
		}
	}

	static void AdScene()
	{
		var cam = Obj("Main Camera", null, "MainCamera");
		var o = Obj("VRAd");
		o.AddComponent<VRAdControl>();
		// The scene's only Camera is added here and handed straight to VirtualSkyLayerMask.
		o.AddComponent<VirtualSkyLayerMask>().m_MainCamera = cam.AddComponent<Camera>();
		cam.AddComponent<StereoController>();
	}
}
