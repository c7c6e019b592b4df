/*
 * Click handler that deactivates the current panel and then activates the next one through
 * NGUITools.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Switch Menu AB")]
public class NGUISwitchMenu : MonoBehaviour
{
	public GameObject currentPanelObject;
	public GameObject nextPanelObject;

	void OnClick()
	{
		NGUITools.SetActive(currentPanelObject, false);
		NGUITools.SetActive(nextPanelObject, true);
	}
}
