/*
 * An object that announces itself through Triggered when it is set off.
 */
using System;

namespace Assets.Scripts.Goals
{
    public interface ITriggeredObject
    {
        event Action<ITriggeredObject> Triggered;
    }
}
