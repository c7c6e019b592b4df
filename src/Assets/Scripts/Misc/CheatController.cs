/*
 * Watches two NGUI buttons for an eight-press sequence and, when it matches, switches the cheat
 * flag on and reloads the current scene. Each press adds 0 (left) or 1 (right) to a list that
 * keeps growing, and every press compares the last eight entries with the fixed pattern.
 * Globals.LEVEL_UNLOCK is copied from GameMgr.Instance.CheatOn both in Awake and on a match, so
 * after the reload the new instance's Awake copies the flag again.
 */
using System.Collections.Generic;
using Assets.Scripts.Global;
using Assets.Scripts.NGUI;
using UnityEngine;

namespace Assets.Scripts.Misc
{
    public class CheatController : MonoBehaviour
    {
        public NguiSimpleButton LeftButton;
        public NguiSimpleButton RightButton;

        private List<int> _sequence = new List<int>();

        void Awake()
        {
            Globals.LEVEL_UNLOCK = GameMgr.Instance.CheatOn;
        }

        void OnEnable()
        {
            LeftButton.ButtonClicked += LeftButtonOnButtonClicked;
            RightButton.ButtonClicked += RightButtonOnButtonClicked;
        }

        void OnDisable()
        {
            LeftButton.ButtonClicked -= LeftButtonOnButtonClicked;
            RightButton.ButtonClicked -= RightButtonOnButtonClicked;
        }

        private void LeftButtonOnButtonClicked()
        {
            _sequence.Add(0);
            CheckForCheat();
        }

        private void RightButtonOnButtonClicked()
        {
            _sequence.Add(1);
            CheckForCheat();
        }

        private void CheckForCheat()
        {
            // Fewer than eight presses cannot match. After 10 presses, GetRange(2, 8) takes
            // entries 2 to 9, so a match can start at any point in the history.
            if (_sequence.Count >= 8)
            {
                List<int> last8 = _sequence.GetRange(_sequence.Count - 8, 8);
                int[] cheat = new[] {0, 0, 0, 1, 1, 0, 0, 0};
                bool correct = true;
                for (int i = 0; i < last8.Count; i++)
                {
                    if (last8[i] != cheat[i])
                    {
                        correct = false;
                        break;
                    }
                }
                
                if (correct)
                {
                    MyLogger.Info("Turning cheat on");
                    GameMgr.Instance.CheatOn = true;

                    Globals.LEVEL_UNLOCK = GameMgr.Instance.CheatOn;

                    Application.LoadLevel(Application.loadedLevelName);
                }
            }
        }


    }
}
