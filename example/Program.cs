// Plays Unity's part for the game: builds its scenes as the scene files and the inspector would,
// loads the main menu, then follows commands from standard input, one a line:
//   NAME METHOD [VALUE]   a tap: METHOD, with VALUE where it takes one, sent to the object NAME
//   wait SECONDS          runs the game for that much game time
//   show                  prints each active object under its parent, with its text
// Art and sound are blank placeholders.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Program keeps no state of its own: every object and script lives in Engine's lists, and each
/// Load replaces them.
/// </summary>
public static class Program
{
	/// <summary>
	/// The number of levels both builders make: SelectionScene makes this many level entries, and
	/// GamePlay makes this many LevelInfo objects and objective pages, so the two scenes always
	/// agree.
	/// </summary>
	public const int LevelCount = 2;

	public static void Main ()
	{
		// Scenes must be registered before the first Load, which throws ArgumentException for a
		// name it does not know.
		Register();
		Engine.Load("MainMenu");
		// One frame runs Awake and Start on every active menu script before the first command is
		// read.
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				// RemoveEmptyEntries lets words be split by several spaces, and a blank line gives
				// no words, which Command ignores. Engine.Call does not wrap exceptions, so a bad
				// number or an exception from a game method is printed here and the loop goes on.
				Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	static void Command (string[] words)
	{
		if (words.Length == 1 && words[0] == "show")
		{
			// The loop starts only from root objects because Show walks each root's children
			// itself, so every object prints once under its parent.
			foreach (GameObject gameObject in Engine.objects)
				if (gameObject.transform.parent == null)
					Show(gameObject.transform, string.Empty);
		}
		else if (words.Length == 2 && words[0] == "wait")
			Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
		else if (words.Length == 2 || words.Length == 3)
		{
			// Find returns the first active object with that name in creation order. Where names
			// repeat, such as each stop's Shade or every passenger's People, only the earliest
			// active one can be tapped.
			GameObject target = GameObject.Find(words[0]);
			// VALUE is parsed as a double, and Engine.Call converts it to the receiver's parameter
			// type: RaceClick 1 gets 1f and HandBreakEB 0 gets false. SendMessage reaches every
			// script on the object.
			if (target == null)
				Console.WriteLine("no active object named " + words[0]);
			else
				target.SendMessage(words[1], words.Length == 3 ? double.Parse(words[2], CultureInfo.InvariantCulture) : null);
		}
		else if (words.Length > 0)
			Console.WriteLine("commands: NAME METHOD [VALUE], wait SECONDS, show");
	}

	/// <summary>
	/// An inactive object returns before recursing, so its whole subtree is left out, even children
	/// that are active themselves.
	/// </summary>
	static void Show (Transform transform, string indent)
	{
		if (!transform.gameObject.activeSelf)
			return;
		// The cast gives null where the object has no Text, and the bool conversion of Object then
		// leaves the line with just the name.
		Text text = (Text) transform.GetComponent(typeof(Text));
		Console.WriteLine(indent + transform.name + (text ? ": " + text.text : string.Empty));
		for (int i = 0; i < transform.childCount; i++)
			Show(transform.GetChild(i), indent + "  ");
	}

	/// <summary>
	/// The keys are the names passed to Engine.Load and Application.LoadLevel; a scene missing here
	/// makes Load throw.
	/// </summary>
	public static void Register ()
	{
		Engine.Scenes["MainMenu"] = MainMenu;
		Engine.Scenes["SelectionScene"] = SelectionScene;
		Engine.Scenes["GamePlay"] = GamePlay;
	}

	/// <summary>
	/// x and z are stored as the local position, so a child keeps its place relative to its parent
	/// and moves with it.
	/// </summary>
	static GameObject Obj (string name, GameObject parent = null, float x = 0, float z = 0)
	{
		GameObject gameObject = new GameObject(name);
		if (parent != null)
			gameObject.transform.parent = parent.transform;
		gameObject.transform.localPosition = new Vector3(x, 0, z);
		return gameObject;
	}

	static T Add<T> (string name, GameObject parent = null, float x = 0, float z = 0) where T : Component
	{
		// The cast always holds because AddComponent creates an instance of exactly T; the
		// script's gameObject field leads back to the new object.
		return (T) Obj(name, parent, x, z).AddComponent(typeof(T));
	}

	/// <summary>
	/// Each blank clip gets a name because the stub's AudioSource prints the clip name, for example
	/// "[sound] play horn", which is the text the tests look for.
	/// </summary>
	static SoundController Sounds (GameObject gameObject)
	{
		SoundController sounds = (SoundController) gameObject.AddComponent(typeof(SoundController));
		sounds.ButtonAudioClip = new AudioClip { name = "button" };
		sounds.policeSirenAudioClip = new AudioClip { name = "siren" };
		sounds.GateAudioClip = new AudioClip { name = "gate" };
		sounds.HornAudioClip = new AudioClip { name = "horn" };
		sounds.SoundAudioClip = new AudioClip { name = "cash" };
		return sounds;
	}

	static void MainMenu ()
	{
		MMController menu = Add<MMController>("MainMenu");
		// The cash text is a child of the menu object, so it is hidden whenever the menu is.
		menu.CashText = Add<Text>("CashText", menu.gameObject);
		menu.GameSounds = Sounds(Obj("GameSounds"));
		Add<AdInitializer>("AdInitializer");
	}

	static void SelectionScene ()
	{
		SelectionUI selection = Add<SelectionUI>("SelectionUI");
		selection.Levels = new GameObject[LevelCount];
		for (int i = 0; i < LevelCount; i++)
		{
			// Child 0 is the lock overlay, child 1 the selection marker.
			selection.Levels[i] = Obj("Level" + (i + 1), selection.gameObject);
			Obj("Lock", selection.Levels[i]);
			Obj("Selected", selection.Levels[i]);
		}
		// LockDialog and Loading are created active, as children of SelectionUI.
		selection.LockDialog = Obj("LockDialog", selection.gameObject);
		selection.Loading = Obj("Loading", selection.gameObject);
		selection.GameSounds = Sounds(Obj("GameSounds"));
	}

	/// <summary>
	/// Makes a trigger box 8 wide, 2 high and length long along the road. The bus box is 2 by 2 by
	/// 4, so a trigger of length 4 at z 5 holds the bus while its centre lies between z 1 and 9.
	/// One of length 6 at z 20 holds it between 15 and 25, and sideways the centre must stay within
	/// 5 of the trigger's.
	/// </summary>
	static void Trigger (GameObject gameObject, float length)
	{
		Collider trigger = (Collider) gameObject.AddComponent(typeof(Collider));
		trigger.isTrigger = true;
		trigger.size = new Vector3(8, 2, length);
	}

	// The road runs along +z from the bus: the fuel station at 5, each level's pick stop at 20 and
	// drop stop at 40. Door 1 is on the bus's right (+x), door 2 on its left.
	static void GamePlay ()
	{
		GameController game = Add<GameController>("GameController");
		GameObject controller = game.gameObject;
		// ControlScript and the game's SoundController sit on the GameController object, so taps
		// such as RaceClick sent to GameController reach them too.
		ControlScript control = (ControlScript) controller.AddComponent(typeof(ControlScript));
		game.GameSounds = Sounds(controller);
		Camera mainCamera = Add<Camera>("Main Camera");

		GameObject bus = Obj("Bus");
		// The bus is the only object in this scene with a Rigidbody, so Engine moves only the bus
		// and checks only its collider against the triggers.
		bus.AddComponent(typeof(Rigidbody));
		((Collider) bus.AddComponent(typeof(Collider))).size = new Vector3(2, 2, 4);
		VehicleInfo vehicle = (VehicleInfo) bus.AddComponent(typeof(VehicleInfo));
		// Gate1 sits one unit to the right of the bus centre and Gate2 one unit to the left; their
		// cameras, three units out, start hidden.
		vehicle.Gate1 = Obj("Gate1", bus, 1);
		vehicle.Gate2 = Obj("Gate2", bus, -1);
		vehicle.Gate1Camera = Obj("Gate1Camera", bus, 3);
		vehicle.Gate2Camera = Obj("Gate2Camera", bus, -3);
		vehicle.Gate1Camera.SetActive(false);
		vehicle.Gate2Camera.SetActive(false);
		// Camera1 sits 8 behind the bus and Camera2 8 ahead of it, given the bus faces +z.
		vehicle.Camera1 = Obj("Camera1", bus, 0, -8);
		vehicle.Camera2 = Obj("Camera2", bus, 0, 8);
		vehicle.PoliceLight1 = Obj("PoliceLight1", bus, 1);
		vehicle.PoliceLight2 = Obj("PoliceLight2", bus, -1);
		// The bus is the only vehicle, so ControlScript.Start needs GameConstants.ExcavatorNo to
		// be 0 here.
		control.Vehicles = new GameObject[] { bus };
		// The arrow is a child of the bus, so it rides along with the bus.
		ArrowController arrow = Add<ArrowController>("NavigationArrow", bus);
		arrow.gameController = game;

		// The three control panels sit under DriveController and their switch images sit under
		// UpperMenuController, so hiding either parent hides all of its children at once.
		GameObject drive = Obj("DriveController");
		game.ArrowController = Obj("ArrowController", drive);
		game.StreeingController = Obj("StreeingController", drive);
		game.TiltController = Obj("TiltController", drive);
		GameObject upper = Obj("UpperMenuController");
		game.ArrowImage = Obj("ArrowImage", upper);
		game.StreeingImage = Obj("StreeingImage", upper);
		game.TiltImage = Obj("TiltImage", upper);
		game.policeOnLight = Obj("PoliceOnLight", upper);
		game.policeOffLight = Obj("PoliceOffLight", upper);
		// Of the two police buttons, only PoliceOnLight starts shown.
		game.policeOffLight.SetActive(false);
		game.timeText = Add<Text>("TimeText", upper);
		game.ObjectiveText = Add<Text>("ObjectiveText", upper);
		game.CashText = Add<Text>("CashText", upper);
		game.gameTimerController = Add<GameTimer>("GameTimer");
		game.blackOut = Obj("BlackOut");
		game.PauseController = Obj("PausePanel");
		game.GameCompletedController = Obj("CompletedPanel");
		game.DolarShowing = Obj("DolarShowing");
		// Dollar is a child of DolarShowing and carries an Animation, so it shows and hides with
		// DolarShowing.
		game.Dollar = Obj("Dollar", game.DolarShowing);
		game.Dollar.AddComponent(typeof(Animation));
		Add<AdInitializer>("AdInitializer");

		// The fuel station uses the same camera, menus and CashText as the game, so the cash shown
		// after a refuel is the GameController's own text.
		FuelStation fuel = Add<FuelStation>("FuelStation", null, 0, 5);
		Trigger(fuel.gameObject, 4);
		fuel.controllerScript = control;
		fuel.MainCamera = mainCamera;
		fuel.DriveController = drive;
		fuel.UpperMenuController = upper;
		fuel.FuelText = Add<Text>("FuelText", upper);
		fuel.CashText = game.CashText;
		fuel.shade = Obj("Shade", fuel.gameObject);
		fuel.FuelController = Obj("FuelPanel");
		// The panel's OK button is a DialogEnd whose dialogController is the panel itself.
		Add<DialogEnd>("FuelOk", fuel.FuelController).dialogController = fuel.FuelController;
		fuel.FuelIndicator = Obj("FuelIndicator", upper);
		fuel.FuelIndicator.AddComponent(typeof(Animator));
		fuel.FillingIndicator = Obj("FillingIndicator");

		// Builds one stop as a child of its level at z along the road, so showing or hiding a
		// level object also shows or hides its stops.
		GameObject Station (string name, LevelInfo level, float z, float side, bool pick)
		{
			ParkingController station = Add<ParkingController>(name, level.gameObject, 0, z);
			Trigger(station.gameObject, 6);
			station.isPickPeople = pick;
			station.isDropPeople = !pick;
			station.controllerScript = control;
			station.gameController = game;
			station.GameSounds = game.GameSounds;
			station.MainCamera = mainCamera;
			station.DriveController = drive;
			station.UpperMenuController = upper;
			station.ArrowHandler = level.ArrowHandler;
			station.Shade = Obj("Shade", station.gameObject);
			// The point where passengers meet the bus lies 3 units toward the stop's side: x is 3
			// for level 1, beside Gate1 at x 1 while the bus is on the road centre.
			station.point = Obj("Point", station.gameObject, 3 * side);
			// Both bus positions sit at the stop's own centre.
			station.BusPosition1 = Obj("BusPosition1", station.gameObject).transform;
			station.BusPosition2 = Obj("BusPosition2", station.gameObject).transform;
			// The count is read from the level while the scene is built, so changing PickPeople
			// later does not change how many passengers stand at the stop.
			station.People = new GameObject[pick ? level.PickPeople : level.DropPeople];
			for (int i = 0; i < station.People.Length; i++)
			{
				// Passengers stand 6 units to the side at z offsets of 2i − 1. For three
				// passengers that is −1, 1 and 3, which puts them at z 19, 21 and 23 at the stop
				// at 20.
				MoveToBus passenger = Add<MoveToBus>("Passenger" + (i + 1), station.gameObject, 6 * side, 2 * i - 1);
				// The passenger's own object is its station point, and the figure that moves and
				// animates is its People child.
				passenger.StationPoint = passenger.gameObject;
				passenger.BusPoint = station.point;
				passenger.Controller = controller;
				passenger.People = Obj("People", passenger.gameObject);
				passenger.People.AddComponent(typeof(Actions));
				passenger.People.AddComponent(typeof(Animation));
				// Passengers to be dropped ride in the bus until their stop.
				passenger.People.SetActive(pick);
				station.People[i] = passenger.gameObject;
			}
			return station.gameObject;
		}

		ObjectiveController objective = Add<ObjectiveController>("ObjectiveDialog");
		game.ObjectiveDia = objective.gameObject;
		// One array is assigned to both fields, so a level stored through one is seen through the
		// other.
		game.Levels = objective.Levels = new GameObject[LevelCount];
		objective.Objectives = new GameObject[LevelCount];
		objective.Description = new Text[LevelCount];
		for (int n = 0; n < LevelCount; n++)
		{
			LevelInfo level = Add<LevelInfo>("Level" + (n + 1));
			// Level 1 gets 120 s and 2 passengers each way; level 2 gets 180 s and 3.
			level.time = 120 + 60 * n;
			level.PickPeople = level.DropPeople = n + 2;
			level.ArrowHandler = arrow;
			game.Levels[n] = level.gameObject;
			objective.Objectives[n] = Obj("Objective" + (n + 1), objective.gameObject);
			objective.Description[n] = Add<Text>("Description", objective.Objectives[n]);
			// Level 1 stops to the right of the road, level 2 to its left.
			float side = n == 0 ? 1 : -1;
			level.PickStations = new GameObject[] { Station("PickStation", level, 20, side, true) };
			level.DropStations = new GameObject[] { Station("DropStation", level, 40, side, false) };
		}
	}
}
