/*
 * Stores a PlaceInScene for every transform in this hierarchy, this one included, keyed by that
 * transform. Initialize writes each stored position and rotation back and puts any rigidbody to
 * sleep, so it rests at the restored pose.
 */
using System.Collections.Generic;
using UnitySharedLibrary.Utils;
using UnityEngine;

/// <summary>
/// Bonuses
/// </summary>
public class Bonuses : MonoBehaviour {
    private Dictionary<Transform, PlaceInScene> dictPlacesInScene;

    void Awake()
    {
        Transform[] transforms = GetComponentsInChildren<Transform>();
        if (transforms.Length > 0)
        {
            dictPlacesInScene = new Dictionary<Transform, PlaceInScene>();
            foreach (Transform t in transforms)
            {
                dictPlacesInScene.Add(t, new PlaceInScene(t));
            }
        }
    }

    public void Initialize()
    {
        foreach (KeyValuePair<Transform, PlaceInScene> pair in dictPlacesInScene)
        {
            Transform t = pair.Key;
            PlaceInScene p = pair.Value;
            t.position = p.position;
            t.rotation = p.rotation;
            if (t.rigidbody != null)
                t.rigidbody.Sleep();
        }
    }
}
