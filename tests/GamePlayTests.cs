/*
 * Plays the GamePlay scene through taps and game-time waits and checks what a player would meet:
 * which objects are shown, texts, stored PlayerPrefs values, printed sounds and ads, and how the
 * bus moves. Every test first loads a scene, often after storing PlayerPrefs such as levelNo, Cash
 * or selectedControl, and then alternates Tap and Wait. Many waits are sized from Program's layout
 * (fuel at z 5, stops at 20 and 40), from ControlScript's acceleration of 5 per second squared and
 * from the 0.02 s frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GamePlayTests : GameTest
{
	/// <summary>
	/// Both arrays are indexed by the stored selectedControl value, 0 to 2.
	/// </summary>
	static readonly string[] Controls = { "ArrowController", "StreeingController", "TiltController" };
	// Each control shows the image of the one that comes next.
	static readonly string[] Images = { "StreeingImage", "TiltImage", "ArrowImage" };

	static GameController Game { get { return Find<GameController>("GameController"); } }
	/// <summary>
	/// Reaches the vehicle that ControlScript picked at Start through the game's controllerScript.
	/// </summary>
	static VehicleInfo Vehicle { get { return Game.controllerScript.newVehicleScript; } }
	/// <summary>
	/// GameObject.Find only sees active objects, so this gives a null reference while the bus is
	/// hidden.
	/// </summary>
	static Transform Bus { get { return GameObject.Find("Bus").transform; } }
	static Camera MainCamera { get { return Find<Camera>("Main Camera"); } }

	/// <summary>
	/// Stores the level index, where 0 is Level1, loads GamePlay and lets 1 s of game time pass
	/// before returning.
	/// </summary>
	static void StartLevel (int levelNo)
	{
		PlayerPrefs.SetInt("levelNo", levelNo);
		Load("GamePlay");
		Wait(1);
	}

	// Throttle for the given time, then brake: two seconds reach the next stop on the road.
	static void Drive (float seconds)
	{
		// Throttle 1 for 2 s gives speed 5t and distance 2.5t², so about 10 units a second over
		// about 10 units. Braking at the same rate takes another 2 s and about 10 units, which
		// brings the bus to rest near z 20; Drive(1) stops near the fuel station at 5 in the same
		// way.
		Tap("GameController", "RaceClick", 1);
		Wait(seconds);
		Tap("GameController", "RaceClick", 0);
		Tap("GameController", "BreaknReverseClick", 1);
		Wait(seconds + 0.1f);
	}

	// Passengers set off up to 1 s apart: lets game time pass until the condition holds, at most 2 s.
	static void WaitUntil (System.Func<bool> done)
	{
		// Gives up without failing after 100 steps of 0.02 s; the asserts that follow then report
		// any miss.
		for (int i = 0; i < 100 && !done(); i++)
			Wait(0.02f);
	}

	static void AssertControl (int control)
	{
		// Only the control at that index and the image of the control after it may be shown; every
		// other pair must be hidden.
		for (int i = 0; i < Controls.Length; i++)
		{
			Assert.Equal(i == control, Shown(Controls[i]));
			Assert.Equal(i == control, Shown(Images[i]));
		}
	}

	static void AssertMenusShown (bool shown)
	{
		// The main camera and both menu bars are shown or hidden together, and at a stop all three
		// are hidden while a gate camera is shown.
		Assert.Equal(shown, MainCamera.enabled);
		Assert.Equal(shown, Shown("DriveController"));
		Assert.Equal(shown, Shown("UpperMenuController"));
	}

	[Fact]
	public void StartLevel_EachStoredControl ()
	{
		// Each stored selectedControl from 0 to 2 must show its own control 0.6 s after loading.
		for (int control = 0; control < 3; control++)
		{
			PlayerPrefs.SetInt("selectedControl", control);
			Load("GamePlay");
			Wait(0.6f);
			AssertControl(control);
		}

		// Level index 1 is Level2, which the builder gives 180 s, shown as 3:00, and 3 passengers.
		PlayerPrefs.SetInt("Cash", 500);
		PlayerPrefs.SetInt("levelNo", 1);
		Load("GamePlay");
		Assert.False(Shown("Level1"));
		Assert.True(Shown("Level2"));
		Assert.Equal("500", Game.CashText.text);
		Assert.True(Shown("BlackOut"));
		Wait(0.6f);
		Assert.False(Shown("BlackOut"));
		Assert.False(Shown("Camera1") || Shown("Camera2") || Shown("PoliceLight1") || Shown("PoliceLight2"));
		Assert.True(Shown("PickStation") && Shown("People"));
		Assert.False(Shown("DropStation"));
		Assert.Equal(GameObject.Find("PickStation").transform, Find<ArrowController>("NavigationArrow").Target);
		// At 3 s the objective page names 3 passengers; 5 s later it is gone, and 0.6 s after that
		// the clock starts at 3:00.
		Wait(2.4f);
		Assert.StartsWith("Pick Up 3 Passengers", Find<Text>("Description").text);
		Wait(5);
		Assert.False(Shown("ObjectiveDialog"));
		Wait(0.6f);
		Assert.Equal("3:00", Game.timeText.text);
		Assert.Contains("Pick Passengers : 0 / 3", Game.ObjectiveText.text);
		// Two and a half seconds later the clock reads 2:58, two whole seconds less.
		Wait(2.5f);
		Assert.Equal("2:58", Game.timeText.text);

		Load("GamePlay");
		Wait(3);
		// okClick closes the page early, so the clock starts sooner and reads 2:55 after 5.4 s
		// more.
		Tap("GameController", "okClick");
		Assert.False(Shown("ObjectiveDialog"));
		Wait(0.6f);
		Assert.Equal("3:00", Game.timeText.text);
		Wait(5.4f);
		Assert.Equal("2:55", Game.timeText.text);
	}

	[Fact]
	public void SwitchControl_CyclesAndIsKept ()
	{
		Load("GamePlay");
		Wait(0.6f);
		AssertControl(0);
		// Three taps cycle 0, 1, 2, 0 and store each value. A fourth tap makes it 1, and after
		// RestartClick reloads the scene, 1 is still shown because it was stored.
		for (int control = 1; control <= 3; control++)
		{
			Tap("GameController", "SwitchButtonClick");
			AssertControl(control % 3);
			Assert.Equal(control % 3, PlayerPrefs.GetInt("selectedControl"));
		}
		Tap("GameController", "SwitchButtonClick");
		Tap("GameController", "RestartClick");
		Wait(0.62f);
		AssertControl(1);
	}

	[Fact]
	public void Drive_ForwardBrakeReverseHandbrake ()
	{
		StartLevel(0);
		// After 1 s of throttle the speed is about 5. Half a second of braking takes it to about
		// 2.5, and 1.5 s more stops the bus after 0.5 s and then reverses it for 1 s to about −5.
		Tap("GameController", "RaceClick", 1);
		Wait(1);
		Assert.True(Bus.rigidbody.velocity.z > 4);
		Tap("GameController", "RaceClick", 0);
		Tap("GameController", "BreaknReverseClick", 1);
		Wait(0.5f);
		Assert.InRange(Bus.rigidbody.velocity.z, 1, 4);
		Wait(1.5f);
		Assert.True(Bus.rigidbody.velocity.z < -1);

		Tap("GameController", "BreaknReverseClick", 0);
		// HandBreakDownEI 1 sets the handbrake, which zeroes the speed every step even with the
		// throttle held. HandBreakEB 0 reaches its bool parameter as false, so the bus moves
		// again.
		Tap("GameController", "HandBreakDownEI", 1);
		Tap("GameController", "RaceClick", 1);
		Wait(0.1f);
		float z = Bus.position.z;
		Wait(1);
		Assert.Equal(z, Bus.position.z);
		Tap("GameController", "HandBreakEB", 0);
		Wait(1);
		Assert.True(Bus.position.z > z);
	}

	[Fact]
	public void Horn_LoopsUntilReleased ()
	{
		Load("GamePlay");
		// The stub's AudioSource prints the clip name, which Program set to horn.
		Tap("GameController", "HornClick");
		Assert.Contains("[sound] play horn", Output.ToString());
		Assert.True(Game.GameSounds.HornAudioSource.loop);
		Tap("GameController", "HornClickEnd");
		Assert.False(Game.GameSounds.HornAudioSource.loop);
	}

	[Fact]
	public void PoliceLights_OnThenOff ()
	{
		StartLevel(0);
		Tap("GameController", "PoliceLightClick");
		AudioSource siren = Game.GameSounds.policeSirenAudioSource;
		Assert.True(siren.isPlaying && siren.loop);
		Assert.True(Shown("PoliceLight1") && Shown("PoliceLight2") && Shown("PoliceOffLight"));
		Assert.False(Shown("PoliceOnLight"));
		Tap("GameController", "PoliceLightClick");
		Assert.False(siren.isPlaying);
		Assert.False(Shown("PoliceLight1") || Shown("PoliceLight2") || Shown("PoliceOffLight"));
		Assert.True(Shown("PoliceOnLight"));
	}

	[Fact]
	public void Camera_CyclesViews ()
	{
		StartLevel(0);
		// Three taps show Camera1, then Camera2, then neither.
		bool[][] views = { new[] { true, false }, new[] { false, true }, new[] { false, false } };
		foreach (bool[] view in views)
		{
			Tap("GameController", "CameraClick");
			Assert.Equal(view[0], Shown("Camera1"));
			Assert.Equal(view[1], Shown("Camera2"));
		}
	}

	[Fact]
	public void Pause_FreezesTimersAndCountdown ()
	{
		Load("GamePlay");
		Wait(1);
		// The 5 paused seconds do not count: 1 s before the pause and 2.1 s after it pass the
		// roughly 3 s at which the objective page shows in StartLevel_EachStoredControl.
		Tap("GameController", "PauseClick");
		Assert.True(Shown("PausePanel"));
		Wait(5);
		Assert.False(Shown("ObjectiveDialog"));
		Tap("GameController", "ResumeClick");
		Assert.False(Shown("PausePanel"));
		Wait(2.1f);
		Assert.True(Shown("ObjectiveDialog"));

		// While paused, the clock text stays the same for 5 s, and it changes again within 2 s of
		// resuming.
		Wait(7);
		Tap("GameController", "PauseClick");
		string left = Game.timeText.text;
		Wait(5);
		Assert.Equal(left, Game.timeText.text);
		Tap("GameController", "ResumeClick");
		Wait(2);
		Assert.NotEqual(left, Game.timeText.text);
	}

	[Fact]
	public void PickUp_StopAgainstDrivingThrough ()
	{
		StartLevel(0);
		// Four seconds of throttle carry the bus about 2.5 × 4² = 40 along the road, through the
		// stop at 20 without stopping, so nobody boards and no gate camera opens.
		Tap("GameController", "RaceClick", 1);
		Wait(4);
		Assert.True(Bus.position.z > 30);
		Assert.Equal(0, Game.CurrentPickPeople);
		Assert.False(Shown("Gate1Camera"));
		AssertMenusShown(true);

		StartLevel(0);
		// Level 1's stops are on the right, so stopping at 20 shows Gate1's camera and hides the
		// menus while its 2 passengers walk to Gate1.
		Drive(2);
		Assert.Equal(0, Bus.rigidbody.velocity.z);
		Assert.True(Shown("Gate1Camera"));
		Assert.False(Shown("Gate2Camera"));
		AssertMenusShown(false);
		Transform people = GameObject.Find("People").transform;
		float start = Vector3.Distance(people.position, Vehicle.Gate1.transform.position);
		Wait(7);
		Assert.InRange(Vector3.Distance(people.position, Vehicle.Gate1.transform.position), 0.1f, start - 1);
		Assert.True(people.animation.IsPlaying("Walk"));
		// After about 16 s both passengers are aboard, the last one at the door and hidden. About
		// a second later the view comes back, the pick stop hides and the arrow points at the drop
		// stop.
		Wait(7.5f);
		WaitUntil(() => Game.CurrentPickPeople == 2);
		Assert.InRange(Vector3.Distance(people.position, Vehicle.Gate1.transform.position), 0, 0.2f);
		Assert.False(Shown("People"));
		Assert.Equal(2, Game.CurrentPickPeople);
		Wait(0.9f);
		Assert.True(Shown("Gate1Camera"));
		Wait(0.2f);
		AssertMenusShown(true);
		Assert.False(Shown("Gate1Camera") || Shown("PickStation"));
		Assert.True(Shown("DropStation"));
		Assert.Equal(GameObject.Find("DropStation").transform, Find<ArrowController>("NavigationArrow").Target);
	}

	[Fact]
	public void PickUp_NearerDoorAndCountCapped ()
	{
		// Level 2's stops are on the left, so Gate2 is used and the bus takes BusPosition2's
		// rotation. With PickPeople set to 1, only one of the stop's three passengers counts.
		StartLevel(1);
		Game.LevelDetails.PickPeople = 1;
		Drive(2);
		Assert.True(Shown("Gate2Camera"));
		Assert.False(Shown("Gate1Camera"));
		Transform busPosition2 = GameObject.Find("BusPosition2").transform;
		Assert.Equal(busPosition2.rotation, Bus.rotation);
		Wait(16.2f);
		Assert.Equal(1, Game.CurrentPickPeople);
	}

	[Fact]
	public void DropOff_PaysTheFare ()
	{
		PlayerPrefs.SetInt("Cash", 1000);
		StartLevel(0);
		// A level that needs two rounds, so the first drop-off does not finish it.
		Game.LevelDetails.PickPeople = Game.LevelDetails.DropPeople = 4;
		// The first Drive stops at 20 and the wait lets both passengers board; the second Drive
		// carries the bus about 20 further, to the drop stop at 40.
		Drive(2);
		Wait(17.2f);
		Drive(2);
		Assert.True(Shown("Gate1Camera"));
		WaitUntil(() => Shown("People"));
		Transform people = GameObject.Find("People").transform;
		MoveToBus passenger = (MoveToBus) people.parent.GetComponent(typeof(MoveToBus));
		Assert.InRange(Vector3.Distance(people.position, Vehicle.Gate1.transform.position), 0, 0.1f);
		Wait(15.5f);
		WaitUntil(() => Game.CurrentDropPeople == 2);
		// A dropped passenger ends at its own station point, facing the bus and idling.
		Assert.Equal(0, Vector3.Distance(people.position, passenger.StationPoint.transform.position), 3);
		Vector3 toBus = passenger.BusPoint.transform.position - people.position;
		Assert.True(Vector3.Dot(people.forward, toBus) > 0);
		Assert.True(people.animation.IsPlaying("Idle"));
		Assert.Equal(2, Game.CurrentDropPeople);
		// The fare is paid about a second after the second passenger is off: 1000 becomes 1200 in
		// PlayerPrefs and in CashText, the cash sound plays and the pick stop shows again.
		Assert.Equal(1000, PlayerPrefs.GetInt("Cash"));
		Wait(1.1f);
		Assert.Equal(1200, PlayerPrefs.GetInt("Cash"));
		Assert.Equal("1200", Game.CashText.text);
		Assert.True(Shown("DolarShowing") && Shown("PickStation"));
		Assert.Contains("[sound] play cash", Output.ToString());
		Assert.Equal(GameObject.Find("PickStation").transform, Find<ArrowController>("NavigationArrow").Target);
		Wait(2);
		Assert.False(Shown("DolarShowing"));
	}

	// Picks up at the first stop and drops off at the second.
	static void PlayLevel ()
	{
		Wait(1);
		Drive(2);
		// Twenty seconds let every passenger board before the check that the level has not yet
		// finished.
		Wait(20);
		Assert.False(Shown("CompletedPanel"));
		Drive(2);
		Wait(19);
	}

	[Fact]
	public void FinishLevel_UnlocksNextUpToTheLast ()
	{
		Load("SelectionScene");
		// From SelectionScene, NextClick starts Level1. After PlayLevel the lock moves to 2, the
		// completed panel shows and the time scale is 0.
		Tap("SelectionUI", "NextClick");
		Wait(0.1f);
		PlayLevel();
		Assert.Equal(2, PlayerPrefs.GetInt("levelLockFrom"));
		Assert.Equal(2, GameConstants.LevelLockFrom);
		Assert.Contains("[ad] game complete screen", Output.ToString());
		Assert.True(Shown("CompletedPanel"));
		Assert.Equal(0, Time.timeScale);

		Tap("GameController", "NextClick");
		Wait(0.1f);
		Assert.True(Shown("Level2"));
		// Finishing Level2, the last of the 2 levels, leaves levelLockFrom at 2.
		PlayLevel();
		Assert.True(Shown("CompletedPanel"));
		Assert.Equal(2, PlayerPrefs.GetInt("levelLockFrom"));
	}

	[Fact]
	public void AfterLevel_NextRestartHome ()
	{
		PlayerPrefs.SetInt("levelLockFrom", 2);
		Load("SelectionScene");
		Tap("SelectionUI", "NextClick");
		Wait(0.1f);
		Tap("GameController", "PauseClick");
		// With level 2 unlocked, NextClick from the pause menu moves to levelNo 1 and restores a
		// time scale of 1. A second NextClick stays on the last level.
		Tap("GameController", "NextClick");
		Wait(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("levelNo"));
		Assert.True(Shown("Level2"));
		Assert.Equal(1, Time.timeScale);
		Tap("GameController", "NextClick");
		Wait(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("levelNo"));

		Tap("GameController", "PauseClick");
		// RestartClick reloads the same level with its blackout shown, and HomeClick returns to
		// SelectionScene and asks for the back-to-menu ad.
		Tap("GameController", "RestartClick");
		Wait(0.1f);
		Assert.True(Shown("Level2") && Shown("BlackOut"));
		Assert.Equal(1, Time.timeScale);

		Tap("GameController", "PauseClick");
		Tap("GameController", "HomeClick");
		Wait(0.1f);
		Assert.Equal("SelectionScene", Application.loadedLevelName);
		Assert.Contains("[ad] back to main menu screen", Output.ToString());
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Refuel_EnoughCashThenTooLittle ()
	{
		PlayerPrefs.SetInt("Cash", 150);
		StartLevel(0);
		FuelStation fuel = Find<FuelStation>("FuelStation");
		Animator indicator = (Animator) fuel.FuelIndicator.GetComponent(typeof(Animator));
		indicator.SetBool("lowFuel", true);
		// Drive(1) stops the bus at the fuel station near z 5. Starting with 150 cash and low
		// fuel, filling shows its indicator and the door camera.
		Drive(1);
		Assert.True(Shown("FillingIndicator") && Shown("Gate1Camera"));
		AssertMenusShown(false);
		Tap("GameController", "RaceClick", 1);
		float z = Bus.position.z;
		// The bus stays put through 4.8 s of throttle while filling. By 5 s, 100 of the 150 cash
		// is spent, fuel is 100 and the low-fuel flag is cleared.
		Wait(4.8f);
		Assert.Equal(z, Bus.position.z);
		Tap("GameController", "RaceClick", 0);
		Assert.Equal(150, PlayerPrefs.GetInt("Cash"));
		Wait(0.2f);
		Assert.Equal(50, PlayerPrefs.GetInt("Cash"));
		Assert.Equal(100, PlayerPrefs.GetInt("Fuel"));
		Assert.Equal("50", Game.CashText.text);
		Assert.Equal("100", fuel.FuelText.text);
		Assert.False(indicator.GetBool("lowFuel"));
		Assert.False(Shown("FillingIndicator") || Shown("Gate1Camera"));
		AssertMenusShown(true);

		// Still stopped at the station: it opens again 30 s later, and 50 is too little.
		Wait(29.8f);
		Assert.False(Shown("FuelPanel"));
		Wait(0.4f);
		Assert.True(Shown("FuelPanel"));
		Assert.False(Shown("FillingIndicator"));
		Assert.Equal(50, PlayerPrefs.GetInt("Cash"));
		// Closing the panel with FuelOk hides it: it is still hidden 29.2 s later and shows again
		// within a further second.
		Tap("FuelOk", "Hide");
		Assert.False(Shown("FuelPanel"));
		Wait(29.2f);
		Assert.False(Shown("FuelPanel"));
		Wait(1);
		Assert.True(Shown("FuelPanel"));
	}

	[Fact]
	public void NavigationArrow_TurnsAboutTheVerticalToItsTarget ()
	{
		StartLevel(0);
		ArrowController arrow = Find<ArrowController>("NavigationArrow");
		// A target 10 right, 4 up and 10 ahead gives a forward of about (0.707, 0, 0.707): the
		// arrow turns 45° about the vertical and does not tilt.
		arrow.Target.position = arrow.transform.position + new Vector3(10, 4, 10);
		Wait(0.1f);
		Assert.Equal(0.707f, arrow.transform.forward.x, 3);
		Assert.Equal(0, arrow.transform.forward.y, 3);
		// A target to the left and below gives a forward x of −1, again with the height left out.
		arrow.Target.position = arrow.transform.position + new Vector3(-5, -3, 0);
		Wait(0.1f);
		Assert.Equal(-1, arrow.transform.forward.x, 3);
	}
}
