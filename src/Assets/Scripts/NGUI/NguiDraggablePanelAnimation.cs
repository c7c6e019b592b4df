/*
 * Shifts a UIDraggablePanel to the left once and then removes itself. Initialize must run before
 * Start, because Start resets the panel's position.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.NGUI
{
    public class NguiDraggablePanelAnimation : MonoBehaviour
    {
        private UIDraggablePanel _uiDraggablePanel;
        private float _shiftAmount;
        private Action _movementEndedAction;

        public void Initialize(UIDraggablePanel uiDraggablePanel, float shiftAmount, Action movementEndedAction)
        {
            _uiDraggablePanel = uiDraggablePanel;
            _shiftAmount = shiftAmount;
            _movementEndedAction = movementEndedAction;
        }

        internal void Start()
        {
            _uiDraggablePanel.ResetPosition();
        }

        internal void Update()
        {
            if (_shiftAmount > 0)
            {
                // The whole remaining amount is taken at once. A shift of 120 moves the panel 120
                // units left in one frame, and the next Update ends the movement. A zero or
                // negative amount ends at once without moving.
                var shift = _shiftAmount;
                _shiftAmount -= shift;

                _uiDraggablePanel.MoveRelative(new Vector3(-shift, 0));
            }
            else
            {
                MovementEnded();    
            }
        }

        private void MovementEnded()
        {
            if (_movementEndedAction != null)
            {
                _movementEndedAction();    
            }
            // Only this component is destroyed, not its GameObject.
            Destroy(this);
        }
    }
}
