/*
 * Collects every ScoringLabel beneath this object, including inactive ones, and hides them all at
 * Awake. It hands out a label by index, and for an index past the end it logs an error and returns
 * null.
 */
using Assets.Scripts.Global;
using UnityEngine;

namespace Assets.Scripts.GUI.InGame
{
    public class ScoringLabelController : MonoBehaviour
    {
        private ScoringLabel[] _scoringLabels;

        internal void Awake()
        {
            _scoringLabels = GetComponentsInChildren<ScoringLabel>(true);
            foreach (ScoringLabel scoringLabel in _scoringLabels)
            {
                scoringLabel.Hide();
            }
        }

        public ScoringLabel GetScoringLabel(int index)
        {
            if (index < _scoringLabels.Length)
            {
                return _scoringLabels[index];
            }

            MyLogger.Error("Nedostatecny pocet instanci ScoringLabel na CameraProxymator obejktu", this);
            return null;
        }
    }
}
