/*
 * Holds a goal zone's sort index, parsed from its object name, and a rectangle cached in Awake.
 * Zones sort by that index, and the zone can be made transparent and then restored to its original
 * color.
 */
using System;
using Assets.Scripts.Global;
using UnityEngine;

public class GoalZone : MonoBehaviour, IComparable<GoalZone>
{
	private int index;

	private Rect zoneRectangle;
	private Color originalColor;
	
	int IComparable<GoalZone>.CompareTo(GoalZone other)
	{
		return index.CompareTo(other.index);
	}

	// Use this for initialization
	void Awake()
	{
		try
		{
			// "Zone3" gives 3; a name that does not parse falls back to 0, so the zone sorts
			// first.
			index = int.Parse(name.Replace("Zone", string.Empty));
		}
		catch (FormatException e)
		{
			MyLogger.Error("Can't parse zone number, wrong name format '" + name + "'. Name should be in format 'Zone(num)'. Setting infront to sort priority row.\n" + e);
			index = 0;
		}

		// Cached once, so ZoneRectangle does not follow later moves.
		zoneRectangle = CalculateRectangle();
		originalColor = renderer.material.color;
	}

	public Rect CalculateRectangle()
	{
		var parentScale = transform.parent.transform.parent.localScale;
		float sizeX = transform.localScale.x;
		float sizeY = transform.localScale.y;

		// Centred on the local position and shifted by the parent's local y: position (1, 2),
		// scale (2, 1), parent y 0.5 gives Rect(0, 2, 2, 1).
		return new Rect(transform.localPosition.x - sizeX/2f,
		                transform.localPosition.y - sizeY/2f + transform.parent.localPosition.y, sizeX,
		                sizeY);
	}

	public Rect ZoneRectangle
	{
		get { return zoneRectangle; }
	}
	public int Index
	{
		get { return index; }
	}

	public void InitializeZone()
	{
		if (renderer.enabled)
		{
			renderer.material.color = originalColor;
		}
	}

	public void HighlightZone()
	{
		if (renderer.enabled)
		{
			// Sets alpha to 0 while keeping the RGB values; both color methods do nothing while
			// the renderer is disabled.
			renderer.material.color = new Color(originalColor.r, originalColor.g, originalColor.b, 0f);
		}
	}
}
