/*
 * An input source that can be switched on and off and reports a two-dimensional movement amount
 * through an event.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Control
{
    public interface IMove
    {
        event Action<Vector2> MovementAmountChanged;
        void Enable();
        void Disable();
        bool IsEnabled();
    }
}
