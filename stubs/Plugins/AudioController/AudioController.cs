// Stand-in of ClockStone's AudioController: no sound is made; each call is printed and the ids playing are kept until stopped.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	private static AudioController instance;
	private readonly HashSet<string> playing = new HashSet<string>();

	private static AudioController Instance
	{
		get
		{
			if (instance == null)
			{
				var go = new GameObject("AudioController");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<AudioController>();
			}
			return instance;
		}
	}

	public static void Play(string audioID)
	{
		Engine.Print("Audio Play " + audioID);
		Instance.playing.Add(audioID);
	}

	public static void Play(string audioID, Transform parentObj)
	{
		Engine.Print("Audio Play " + audioID + " at " + parentObj.gameObject.name);
		Instance.playing.Add(audioID);
	}

	public static void Stop(string audioID)
	{
		Engine.Print("Audio Stop " + audioID);
		Instance.playing.Remove(audioID);
	}

	public static bool IsPlaying(string audioID)
	{
		return Instance.playing.Contains(audioID);
	}
}
