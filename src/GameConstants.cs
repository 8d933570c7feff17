/*
 * Holds shared static level settings and counters, plus a helper that adds a stopped, non-looping
 * AudioSource with linear rolloff to a given object.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GameConstants
{
	[System.NonSerialized]
	public static int TotalLevel = 8;
	[System.NonSerialized]
	public static int LevelLockFrom = 1;
	[System.NonSerialized]
	public static int ExcavatorNo = 0;
	[System.NonSerialized]
	public static float LevelTime;
	
	public virtual void ResetAll ()
	{
		// Clearing FirstTime makes the main menu reset ShowHelp on its next Start.
		PlayerPrefs.SetInt("FirstTime", 0);
	}
	[System.NonSerialized]
	public static int LevelNo = 0;
	
	public static AudioSource CreateAudioSource (AudioClip clip, GameObject gameObject)
	{
		AudioSource source = ((AudioSource) gameObject.AddComponent(typeof(AudioSource)));
		source.clip = clip;
		source.playOnAwake = false;
		source.loop = false;
		source.rolloffMode = AudioRolloffMode.Linear;
		source.Stop();
		return source;
	}
}
