// Stand-in of the UniRate rating prompt plug-in: no prompt is shown; each call is printed.
using UnityEngine;

public class UniRate
{
	private static readonly UniRate instance = new UniRate();

	public static UniRate Instance { get { return instance; } }

	public void LogEvent(bool canPromptForRating)
	{
		Engine.Print("UniRate LogEvent " + canPromptForRating);
	}
}
