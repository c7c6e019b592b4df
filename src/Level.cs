/*
 * Level of a place. Awake finds its obstacles, bonuses, zones and two placeholders among its
 * children, reads its index from its name and sets up a PlaceRating. Prepare copies the
 * placeholder poses onto the camera and respawn transforms and resets the obstacles and bonuses,
 * PrepareNewLevel reactivates them, and Clean deactivates them along with the zones. Equality and
 * hashing use the parent place and the index, while sorting uses the index alone.
 */
using System;
using Assets.Scripts.Game.Score;
using Assets.Scripts.Global;
using UnityEngine;

/// <summary>
/// Script representing a level of a place, holding its obstacles, bonuses, zones and rating
/// </summary>
public class Level : MonoBehaviour, IComparable<Level>
{
    public int attemptsForCompletition = 3;
    public GoalTrigger goalTrigger;
    public bool KeepBallNonKinematic;
    
    private int index;
    private Place place;
    private Obstacles _obstacles;
    private Zones _zones;
    private PlaceRating _rating;
    private Bonuses _bonuses;
    private Transform _cameraPosPlaceholder;
    private Transform _respawnBallPlaceholder;

    int IComparable<Level>.CompareTo(Level obj)
    {
        return index.CompareTo(obj.index);
    }

    public Obstacles Obstacles
    {
        get { return _obstacles; }
    }

    public Zones Zones
    {
        get { return _zones; }
    }

    public bool Completed
    {
        get; set;
    }

    private void Awake()
    {
        // The parent must carry a Place, and every child looked up by name below must exist,
        // because Find returns null and the chained calls would then throw.
        place = transform.parent.GetComponent<Place>();
        this._obstacles = transform.Find("obstacles").GetComponent<Obstacles>();
        this._bonuses = transform.Find("bonuses").GetComponent<Bonuses>();
        this._zones = transform.Find("zones").GetComponent<Zones>();
        _cameraPosPlaceholder = transform.Find("CameraPosPlaceholder").transform;
        Globals.SetPlayerHeightAboveFloor(_cameraPosPlaceholder.transform);
        _respawnBallPlaceholder = transform.Find("RespawnBallPlaceholder").transform;
        Globals.SetBallAboveFloor(_respawnBallPlaceholder);

        try
        {
            // A name like Level3 becomes 3. A name that does not parse logs an error and gets
            // index 0, so it sorts first. Only a FormatException is handled here.
            index = Int32.Parse(this.name.Replace("Level", ""));
        }
        catch (FormatException e)
        {
            MyLogger.Error("Can't parse level number, wrong name format '" + this.name + "'. Name should be in format 'Level(num)'. Setting infront to sort priority row.\n" + e);
            index = 0;
        }

        // A level without its own rating gets one that copies the limits from the parent place's
        // PlaceRating, which must exist.
        if (GetComponent<PlaceRating>() == null)
        {
			PlaceRating placeRating = place.GetComponent<PlaceRating>();
	        gameObject.AddComponent<PlaceRating>().limits = placeRating.limits;
        }
		_rating = GetComponent<PlaceRating>();
		_rating.Initialize(attemptsForCompletition);
    }

    public void Prepare(Transform cameraPos, Transform respawnBall)
    {
        cameraPos.position = _cameraPosPlaceholder.position;
        cameraPos.rotation = _cameraPosPlaceholder.rotation;
        respawnBall.position = _respawnBallPlaceholder.position;
        respawnBall.rotation = _respawnBallPlaceholder.rotation;

        // Obstacles.Initialize re-enables its scripts, and Bonuses.Initialize restores the bonus
        // poses.
        _obstacles.Initialize();
        _bonuses.Initialize();

        _zones.gameObject.SetActive(true);
        Completed = false;
    }
	
    public void PrepareNewLevel()
    {
        MyLogger.Info("Preparing new level");
        // Activating the obstacles object runs Obstacles.OnEnable, which resets the breakables and
        // the obstacle poses.
        _bonuses.gameObject.SetActive(true);
        _obstacles.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Clears the memory after Placess != Current place
    /// </summary>
    public void Clean()
    {
        // GetComponentInChildren skips inactive objects, so this block runs only while the
        // obstacles object is active, and a repeated Clean leaves it alone.
        if (GetComponentInChildren<Obstacles>() != null)
        {
            _obstacles.Destroy();
            _obstacles.gameObject.SetActive(false);
            _bonuses.gameObject.SetActive(false);
        }

        _zones.gameObject.SetActive(false);
    }

	public override bool Equals(object obj)
	{
		if (this == obj as Level)
		{
			return true;
		}

		var item = obj as Level;
		if (item == null ||
			ParentPlace != item.ParentPlace ||
			Index != item.Index)
		{
			return false;
		}
		return true;
	}

	public override int GetHashCode()
	{
		// Equal levels share a place and an index, so they hash alike. A place hash of 7 and index
		// 3 give 7003.
		return ParentPlace.GetHashCode() * 1000 + index;
	}

    public LevelKey LevelKey
    {
        get { return new LevelKey() {PlaceHash = ParentPlace.GetHashCode(), LevelHash = Index.GetHashCode()}; }
    }

    public string LevelId
    {
		get { return string.Format("{0} : Level {1}", ParentPlace, Index); }
    }

	public PlaceRating Rating
	{
		get { return _rating; }
	}

    public Place ParentPlace
    {
        get { return place; }
    }
    public int Index
    {
        get { return index; }
    }
}
