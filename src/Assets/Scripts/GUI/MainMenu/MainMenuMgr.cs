/*
 * Sets up the main menu when it starts. It caps the frame rate at 60, shows the version text, and
 * connects each of four link buttons to a handler that opens a fixed web page. When the
 * application is paused, it writes the game manager's ControlRegisteredUsages count to CustomPrefs
 * under the "controlRegisteredUsages" key.
 */
using Assets.Scripts.Global;
using Assets.Scripts.NGUI;
using UnityEngine;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.GUI.MainMenu
{
	public class MainMenuMgr : Singleton<MainMenuMgr>
	{
		public UILabel VersionLabel;

		public NguiSimpleButton WwwButton;
		public NguiSimpleButton FacebookButton;
		public NguiSimpleButton TwitterButton;
		public NguiSimpleButton GPlusButton;

        void Start()
		{
            Application.targetFrameRate = 60;

            VersionLabel.text = "ver. " + Globals.VERSION;

		    // The handlers are added in Start and no code here removes them, so they stay attached
		    // for the life of this object.
		    WwwButton.ButtonClicked += WwwButtonOnButtonClicked;
		    FacebookButton.ButtonClicked += FacebookButtonOnButtonClicked;
		    TwitterButton.ButtonClicked += TwitterButtonOnButtonClicked;
		    GPlusButton.ButtonClicked += GPlusButtonOnButtonClicked;
		}

	    private void GPlusButtonOnButtonClicked()
	    {
	        Application.OpenURL("https://plus.google.com/000000000000000000000");
	    }

	    private void TwitterButtonOnButtonClicked()
	    {
	        Application.OpenURL("https://twitter.com/ExampleGame");
	    }

	    private void FacebookButtonOnButtonClicked()
	    {
	        Application.OpenURL("https://www.facebook.com/ExampleGame");
	    }

	    private void WwwButtonOnButtonClicked()
	    {
            Application.OpenURL("http://www.game.example");
	    }

        internal void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                CustomPrefs.SetInt("controlRegisteredUsages", GameMgr.Instance.ControlRegisteredUsages );
            }
        }
    }
}
