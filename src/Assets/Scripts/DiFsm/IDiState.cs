/*
 * One state of IDiStateMachine, called with its owner on entry, on updates, on exit and on
 * presses.
 */
namespace Assets.Scripts.DiFsm
{
    public interface IDiState<T>
    {
        void OnEnter(T entity);
        void OnExecuteUpdate(T entity);
        void OnExecuteFixedUpdate(T entity);
        void OnExit(T entity);
        void OnPress(T entity, bool isDown);
    }
}
