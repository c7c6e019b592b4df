// Stand-in of the Everyplay replay service: no video is captured; recording state and metadata are kept and each call printed.
using System.Collections.Generic;
using UnityEngine;

public class Everyplay : MonoBehaviour
{
	private static Everyplay sharedInstance;
	private bool recording;
	public readonly Dictionary<string, object> Metadata = new Dictionary<string, object>();

	public static Everyplay SharedInstance
	{
		get
		{
			if (sharedInstance == null)
			{
				var go = new GameObject("Everyplay");
				DontDestroyOnLoad(go);
				sharedInstance = go.AddComponent<Everyplay>();
			}
			return sharedInstance;
		}
	}

	public void StartRecording()
	{
		Engine.Print("Everyplay StartRecording");
		if (!recording)
			Metadata.Clear();
		recording = true;
	}

	public void StopRecording()
	{
		Engine.Print("Everyplay StopRecording");
		recording = false;
	}

	public bool IsRecording()
	{
		return recording;
	}

	public void SetMetadata(string key, object val)
	{
		Engine.Print("Everyplay SetMetadata " + key + " " + val);
		Metadata[key] = val;
	}

	/// <summary>
	/// Only prints here; the Everyplay SDK plays back the last captured session video.
	/// </summary>
	public void PlayLastRecording()
	{
		Engine.Print("Everyplay PlayLastRecording");
	}

	public void Show()
	{
		Engine.Print("Everyplay Show");
	}
}
