/*
 * A distinct empty interface, so this tutorial state can be requested and switched to by type.
 */
using Assets.Scripts.DiFsm;
using Assets.Scripts.GUI.Tutorials;

namespace Assets.Scripts.DependencyInjection.General.Multi.FSM.JoystickTutorialState
{
    public interface IShootAfterMoveTowardsJoystickTutorialState : IDiState<AnimatedTutorialGhostPlayer>
    {
    }
}
