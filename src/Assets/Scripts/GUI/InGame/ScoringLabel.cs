/*
 * A pooled floating score label that sits under the camera proxy it uses as its parent. Initialize
 * places it at a world position, turns it toward the proxy and pulls it to 5 units from the proxy.
 * It then shifts and shrinks the label by its stack index and flies it 3 units along local z for
 * two seconds, after which the label hides. Callers use IsVisible to decide whether the label can
 * be reused. NumOfTextUpdates counts the text changes since the last Hide.
 */
using UnityEngine;

namespace Assets.Scripts.GUI.InGame
{
    public class ScoringLabel : MonoBehaviour
    {
        public UILabel Label { get; private set; }
        public string Text
        {
            set
            {
                Label.text = value;
                ++NumOfTextUpdates;
            }
        }
        public int NumOfTextUpdates { get; private set; }
        private int _labelIndex;
        private float _showTime;
        private Transform _cameraProxymator;
        private const float TimeToDisappear = 2f;
        private const float VisibilityThreshold = 0.5f;  // if visibility falls under this threshold, label can be reused

        internal void Awake()
        {
            Label = GetComponentInChildren<UILabel>();
            // Initialize measures every distance and direction from this parent, so the label has
            // to stay under it.
            _cameraProxymator = transform.parent;
        }

        public void Initialize(string text, Vector3 position, int labelIndex)
        {
            transform.position = position;
            transform.rotation = Quaternion.identity;
            transform.localScale = new Vector3(0.0075f, 0.0075f, 1f);
            Text = text;
            Label.enabled = true;
            _labelIndex = labelIndex;
            
            float distance = Vector3.Distance(transform.position, _cameraProxymator.position);
            transform.LookAt(_cameraProxymator);
            // After LookAt, local +z points at the proxy: at a distance of 8 the label moves 3
            // units forward and ends up 5 units away.
            transform.Translate(0f, 0f, distance - 5f);
            // Each index step moves the label 0.25 units down, so index 2 sits 0.5 lower; every
            // index above 0 is also scaled to 0.8.
            transform.Translate(0f, _labelIndex * -0.25f, 0f);
            transform.localScale *= _labelIndex > 0 ? 0.8f : 1f;

            BeginTweenMove();
        }

        public void BeginTweenMove()
        {
            _showTime = Time.time;
            iTween.MoveBy(gameObject, iTween.Hash(
                "z", 3,
                "time", TimeToDisappear,
                "islocal", true,
                "oncomplete", "DestroyAfterDisplay",
                "oncompletetarget", this.gameObject
                ));
        }

        internal void Update()
        {

        }

        private void DestroyAfterDisplay()
        {
            Hide();
        }

        public bool IsVisible()
        {
            // A shown label stops counting as visible in the last VisibilityThreshold seconds of
            // its flight.
            return Label.enabled && TimeToDisappear - (Time.time - _showTime) > VisibilityThreshold;
        }

        public void Hide()
        {
            Label.enabled = false;
            NumOfTextUpdates = 0;
            iTween.Stop(gameObject);
        }
    }
}
