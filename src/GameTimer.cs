using UnityEngine;
using System;

[System.Serializable]
public class GameTimer : MonoBehaviour
{
	public float displaySeconds;
	public float countDownSeconds;
	public bool isGameStart;
	[HideInInspector]
	public string text = string.Empty;
	private float elapsed;

	/// <summary>
	/// Counts down with game time, so a pause stops it: the time left drops by displaySeconds each
	/// time that much has passed, stops at 0, and text shows it as minutes:seconds.
	/// </summary>
	public virtual void Update ()
	{
		if (isGameStart)
		{
			elapsed += Time.deltaTime;
			if (elapsed >= displaySeconds && countDownSeconds > 0)
			{
				elapsed -= displaySeconds;
				countDownSeconds = Math.Max(0, countDownSeconds - displaySeconds);
			}
			int seconds = (int) countDownSeconds;
			text = seconds / 60 + ":" + (seconds % 60).ToString("00");
		}
	}
}
