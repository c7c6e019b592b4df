/*
 * Makes this object follow the pointer with a trail. EnableTrailRenderer moves the object to the
 * pointer's world point one unit in front of the main camera and attaches a new trail instance.
 * Update keeps the object on the pointer until release. DisableTrailRenderer stops the following,
 * and the trail is destroyed two seconds after release, or sooner if a new press starts.
 */
using UnityEngine;

public class ScreenTouchFollowing : MonoBehaviour {
    public GameObject trail;
    private float releaseTimeStamp;
    private GameObject trailInstance;
    private bool newTrail = true;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(!newTrail && releaseTimeStamp < Time.time - 2.0f)
        {
            DestroyTrail();
        }

        if (trailInstance != null && newTrail)
        {
            Vector2 screenPos = Input.mousePosition;
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 1));
            transform.position = worldPos;
        }
    }

	public void EnableTrailRenderer() {
        // A press within two seconds of release removes the old trail at once instead of waiting.
        if (!newTrail)
        {
            DestroyTrail();
        }
        Vector2 screenPos = Input.mousePosition;
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 1));
        // Moved to the pointer first, so the trail starts where the press is.
        transform.position = worldPos;
        trailInstance = Instantiate(trail, transform.position, Quaternion.identity) as GameObject;
        trailInstance.transform.parent = transform;
        trailInstance.GetComponent<TrailRenderer>().enabled = true;
	}

	public void DisableTrailRenderer() {
        releaseTimeStamp = Time.time;
        newTrail = false;
	}

    void DestroyTrail() {
        if(trailInstance != null) 
        {
            trailInstance.GetComponent<TrailRenderer>().enabled = false;
            Destroy(trailInstance);
            trailInstance = null;
            // Turns following back on; among the methods, only this one sets newTrail back to
            // true.
            newTrail = true;
        }   
    }
}
