/*
 * Tests the main menu and level selection screens by loading scenes, sending button messages by
 * name, then checking PlayerPrefs, Text widgets, which dialog objects exist, and the printed log.
 * Every test starts from the cleared PlayerPrefs the base constructor leaves, so its first load
 * takes the first-run path. Saved progress is simulated by writing PlayerPrefs and reloading the
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void OpenMainMenu_FirstRunThenSavedGameThenReset ()
	{
		Load("MainMenu");
		Assert.Equal("0", Find<Text>("CashText").text);
		Assert.Equal(100, PlayerPrefs.GetInt("Fuel"));
		Assert.Equal(1, PlayerPrefs.GetInt("FirstTime"));
		Assert.Equal(0, PlayerPrefs.GetInt("ShowHelp"));

		PlayerPrefs.SetInt("Cash", 350);
		PlayerPrefs.SetInt("Fuel", 20);
		PlayerPrefs.SetInt("ShowHelp", 1);
		Load("MainMenu");
		Assert.Equal("350", Find<Text>("CashText").text);
		// Fuel saved as 20 reads 100 after the reload, while ShowHelp keeps the saved 1, so
		// loading the menu refills fuel but leaves help alone.
		Assert.Equal(100, PlayerPrefs.GetInt("Fuel"));
		Assert.Equal(1, PlayerPrefs.GetInt("ShowHelp"));

		// ResetAll sets FirstTime back to 0, so the next load runs the first-run setup again and
		// ShowHelp returns to 0.
		new GameConstants().ResetAll();
		Assert.Equal(0, PlayerPrefs.GetInt("FirstTime"));
		Load("MainMenu");
		Assert.Equal(1, PlayerPrefs.GetInt("FirstTime"));
		Assert.Equal(0, PlayerPrefs.GetInt("ShowHelp"));
	}

	[Fact]
	public void MainMenuButtons ()
	{
		Load("MainMenu");
		Tap("MainMenu", "PlayClick");
		Assert.Contains("[sound] play button", Output.ToString());
		Tap("MainMenu", "MoreAppClick");
		Tap("MainMenu", "RateUsClick");
		Tap("MainMenu", "ShowGameCompleteAd");
		Assert.Contains("[open] https://play.google.com/store/apps/developer?", Output.ToString());
		Assert.Contains("[open] https://play.google.com/store/apps/details?", Output.ToString());
		Assert.Contains("[ad] game complete screen", Output.ToString());
		// The scene switch from PlayClick is not immediate; a 0.1 second wait lets it finish.
		Wait(0.1f);
		Assert.Equal("SelectionScene", Application.loadedLevelName);
		Assert.True(Shown("SelectionUI"));
	}

	// Each level button: child 0 its lock, child 1 its marker.
	static void AssertButtons (int lockFrom, int marked)
	{
		// Example: lockFrom 2 and marked 1 expect locks on Level3 onward and the marker only on
		// Level2.
		for (int i = 0; i < Program.LevelCount; i++)
		{
			Transform button = GameObject.Find("Level" + (i + 1)).transform;
			Assert.Equal(i >= lockFrom, button.GetChild(0).gameObject.activeSelf);
			Assert.Equal(i == marked, button.GetChild(1).gameObject.activeSelf);
		}
	}

	[Fact]
	public void OpenSelection_FirstRunThenSavedProgress ()
	{
		Load("SelectionScene");
		// Loading the selection scene changes TotalLevel from the 8 set by the base constructor to
		// 1.
		Assert.Equal(1, GameConstants.TotalLevel);
		Assert.Equal(1, PlayerPrefs.GetInt("levelLockFrom"));
		AssertButtons(1, 0);
		Assert.False(Shown("LockDialog") || Shown("Loading"));

		PlayerPrefs.SetInt("levelLockFrom", 2);
		PlayerPrefs.SetInt("levelNo", 1);
		Load("SelectionScene");
		AssertButtons(2, 1);
	}

	[Fact]
	public void ChooseLevel_LockedThenUnlocked ()
	{
		Load("SelectionScene");
		// Index 1 is Level2, which is locked while lockFrom is 1, so the dialog opens and levelNo
		// stays 0.
		Tap("SelectionUI", "LevelBPressed", 1);
		Assert.True(Shown("LockDialog"));
		Assert.Equal(0, PlayerPrefs.GetInt("levelNo"));
		AssertButtons(1, 0);
		Tap("SelectionUI", "OkUnlockDialog");
		Assert.False(Shown("LockDialog"));

		PlayerPrefs.SetInt("levelLockFrom", 2);
		Load("SelectionScene");
		// With lockFrom 2 the same index is open, so it is stored as levelNo 1 and the marker
		// moves to Level2.
		Tap("SelectionUI", "LevelBPressed", 1);
		Assert.False(Shown("LockDialog"));
		Assert.Equal(1, PlayerPrefs.GetInt("levelNo"));
		AssertButtons(2, 1);
	}

	[Fact]
	public void LeaveSelection_NextAndHome ()
	{
		Load("SelectionScene");
		Tap("SelectionUI", "NextClick");
		Assert.True(Shown("Loading"));
		Wait(0.1f);
		Assert.Equal("GamePlay", Application.loadedLevelName);

		Load("SelectionScene");
		Tap("SelectionUI", "HomeClick");
		Wait(0.1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
