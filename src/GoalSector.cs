/*
 * A goal sector pairs a GoalZone with the goalkeeper animation names, animation times and
 * hand-reaction times for that area, plus a SwitchType. Containment, rectangle, index,
 * initialization and highlighting are forwarded to the zone.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Minigames.Penalty;

public class GoalSector
{
	private readonly GoalZone zone;

    public enum SwitchType
    {
        None,
        Random,
        Time,
        Position
    }

    private readonly string[] animations;
    private readonly float[] animationTimes;
    private readonly float[] handReactionTimes;

    private readonly SwitchType switchType;

    /// <summary>
    /// Leaves every field at its default; BlockingBoyGoalSector uses it and supplies its own Index.
    /// </summary>
    public GoalSector()
    {
    }

    public GoalSector(GoalZone zone, string[] animations, float[] animationTimes, float[] handReactionTimes, SwitchType switchType)
	{
		this.zone = zone;
	    this.animations = animations;
	    this.animationTimes = animationTimes;
	    this.handReactionTimes = handReactionTimes;
	    this.switchType = switchType;
	}

	public override string ToString()
    {
        return string.Format("{0}", zone.ZoneRectangle);
    }
    
    /// <summary>
    /// Returns a new list each call, so callers can change the result without altering the sector's
    /// arrays.
    /// </summary>
    public List<float> AnimationTimes
    {
        get { return new List<float>(animationTimes);  }   
    }

    public List<string> Animations
    {
        get { return new List<string>(animations); }
    }

    public List<float> HandReactionTimes
    {
        get { return new List<float>(handReactionTimes); }
    }

	public bool Contains(Vector2 point)
	{
		return zone.ZoneRectangle.Contains(point);
	}

    public SwitchType SectorSwitchType
    {
        get { return switchType; }
    }

    public Rect ZoneRectangle
    {
        get
        {
            return zone.ZoneRectangle;
        }
    }

    /// <summary>
    /// Virtual, so a subclass can supply an index without a zone.
    /// </summary>
    public virtual int Index
    {
        get { return zone.Index; }
    }

    public GoalZone Zone
    {
        get { return zone; }
    }

    public void InitializeSector()
    {
        zone.InitializeZone();
    }

    public void HighlightSector()
    {
        zone.HighlightZone();
    }
}
