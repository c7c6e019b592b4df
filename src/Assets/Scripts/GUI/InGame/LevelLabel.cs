/*
 * A level label that stays transparent until PlaceSwitcher raises PlaceLevelStarted. The label
 * then returns to the world position recorded at Awake, becomes opaque and is reparented to the
 * player camera's cameraProxymator. It turns toward that proxy and moves 3 units along its local z
 * over TimeToDisappear seconds, then hides itself. Hide also runs on PlaceAttemptStarted and
 * ChooseLevelPhase; it makes the panel transparent and restores the original parent.
 */
using Assets.Scripts;
using UnityEngine;
using System.Collections;

namespace Assets.Scripts.GUI.InGame
{
    public class LevelLabel : MonoBehaviour
    {
        private Vector3 _originalPosition;
        private Transform _originalParent;
        private Transform _cameraProxymator;
        private UIPanel _uiPanel;
        public float TimeToDisappear = 2.0f;

        internal void Awake()
        {
            _uiPanel = GetComponent<UIPanel>();
            this._originalParent = transform.parent;
            this._originalPosition = transform.position;
            _uiPanel.alpha = 0;
        }


        /// <summary>
        /// These subscriptions are paired with the removals in OnDisable, so a disabled label
        /// ignores PlaceSwitcher events and does not hold onto its handlers.
        /// </summary>
        public void OnEnable()
        {
            PlaceSwitcher.Instance.PlaceLevelStarted += ShowLabel;
            PlaceSwitcher.Instance.PlaceAttemptStarted += Hide;
            PlaceSwitcher.Instance.ChooseLevelPhase += Hide;
        }

        public void OnDisable()
        {
            PlaceSwitcher.Instance.PlaceLevelStarted -= ShowLabel;
            PlaceSwitcher.Instance.PlaceAttemptStarted -= Hide;
            PlaceSwitcher.Instance.ChooseLevelPhase -= Hide;
        }

        private void ShowLabel()
        {
            // Stopping the previous coroutine and tween means a second PlaceLevelStarted during
            // the flight starts the label again from its original position.
            _uiPanel.alpha = 0;
            StopCoroutine("BeginTweenMove");
            iTween.Stop(gameObject);
            StartCoroutine("BeginTweenMove");
        }

        public IEnumerator BeginTweenMove()
        {
            // Waits one frame before placing the label and looking up the camera.
            yield return new WaitForSeconds(0f);
            transform.position = this._originalPosition;
            _uiPanel.alpha = 1;
            _cameraProxymator = PlaceSwitcher.Instance.PlayerCamera.GetComponent<PlayerLook>().cameraProxymator;
            transform.parent = this._cameraProxymator;
            transform.LookAt(_cameraProxymator);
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
            this.Hide();
        }

        public void Hide()
        {
            _uiPanel.alpha = 0;
            transform.parent = this._originalParent;
        }
    }
}
