/*
 * Click handler that deactivates every object in the current list and then activates every object
 * in the next list.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Switch Menu AB")]
public class NGUISwitchMenuSubs : MonoBehaviour
{
	public GameObject[] currentPanelObjects;
	public GameObject[] nextPanelObjects;

	void OnClick()
	{
		foreach (GameObject givenObject in currentPanelObjects)
		{
			NGUITools.SetActive(givenObject, false);
		}

		// An object that is in both lists ends up active, because activation runs last.
		foreach (GameObject givenObject in nextPanelObjects)
		{
			NGUITools.SetActive(givenObject, true);
		}
	}
}
