/*
 * Holds a level's obstacles: it resets their poses and breakables each time the object is enabled
 * and switches a list of scripts on or off. Awake sorts the children, this object included.
 * Children on layer 14 that have a Breakable go to a reset list, other layer-14 objects are
 * skipped, and every other child has a PlaceInScene stored. Initialize and Destroy enable and
 * disable every script in scripts, and Destroy removes no object.
 */
using System.Collections.Generic;
using Assets.Scripts.Global;
using Assets.Scripts.Sounds;
using UnitySharedLibrary.Utils;
using UnityEngine;

/// <summary>
/// Obstacles
/// </summary>
public class Obstacles : MonoBehaviour
{
	public MonoBehaviour[] scripts;
	private Transform[] obstacles;
	private Dictionary<Transform, PlaceInScene> dictPlacesInScene;
	private List<Breakable> breakables;

	void Awake()
	{
		Transform[] tr = GetComponentsInChildren<Transform>();
		if (tr.Length > 0)
		{
			dictPlacesInScene = new Dictionary<Transform, PlaceInScene>();
			breakables = new List<Breakable>();
			foreach (Transform t in tr)
			{
                if (t.gameObject.layer != 14)
                {
                    dictPlacesInScene.Add(t, new PlaceInScene(t));
                }
                else
                {
                    Breakable b = t.GetComponent<Breakable>();
                    if (b != null)
                    {
                        breakables.Add(b);
                    }
                }
			}
		}

	    // A sound triggerer is added only when none exists, and it is set to react to objects
	    // tagged Ball.
	    if (GetComponent<CustomSoundTriggerer>() == null)
	    {
	        CustomSoundTriggerer soundTriggerer = gameObject.AddComponent<CustomSoundTriggerer>();
	        soundTriggerer.CollidingObjectTag = "Ball";
	        soundTriggerer.SoundId = "ID_27B";
	    }
	}

	public void Initialize()
	{
		for (int i = 0; i < scripts.Length; i++)
		{
			scripts[i].enabled = true;
		}
	}

    void OnEnable()
    {
		MyLogger.Info("New Level - setting breakables to basic position");
		// Unity runs Awake before the first OnEnable, so the stored poses and the breakable list
		// already exist when this runs.
		if (breakables != null)
	    {
			foreach (Breakable breakable in breakables)
			{
				breakable.Reset();
			}
	    }
		MyLogger.Info("New Level - setting other obstacles to basic position");

		// reset obstacles to basic state
		foreach (KeyValuePair<Transform, PlaceInScene> pair in dictPlacesInScene)
		{
			Transform t = pair.Key;
			PlaceInScene p = pair.Value;
			t.position = pair.Value.position;
			t.rotation = pair.Value.rotation;
			if (t.rigidbody != null)
				t.rigidbody.Sleep();
		}
    }

	public void Destroy()
	{
		for (int i = 0; i < scripts.Length; i++)
		{
			scripts[i].enabled = false;
		}
	}
}
