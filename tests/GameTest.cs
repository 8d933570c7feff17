using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from cleared PlayerPrefs and GameConstants statics, loads the scenes that the
// start builds, acts as a player would, and reads what the game printed.
public abstract class GameTest
{
	protected readonly StringWriter Output = new StringWriter();

	protected GameTest ()
	{
		PlayerPrefs.DeleteAll();
		GameConstants.TotalLevel = 8;
		GameConstants.LevelLockFrom = 1;
		GameConstants.ExcavatorNo = 0;
		GameConstants.LevelNo = 0;
		GameConstants.LevelTime = 0;
		Time.timeScale = 1;
		Console.SetOut(Output);
		Program.Register();
	}

	protected static void Load (string scene)
	{
		Engine.Load(scene);
		Engine.Frame();
	}

	protected static void Wait (float seconds)
	{
		Engine.Run(seconds);
	}

	protected static void Tap (string name, string method, object value = null)
	{
		GameObject.Find(name).SendMessage(method, value);
	}

	protected static bool Shown (string name)
	{
		return GameObject.Find(name) != null;
	}

	protected static T Find<T> (string name) where T : Component
	{
		return (T) GameObject.Find(name).GetComponent(typeof(T));
	}
}
