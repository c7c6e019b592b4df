/*
 * Holds an owner, passes update and press calls on, and switches states by type.
 */
namespace Assets.Scripts.DiFsm
{
    public interface IDiStateMachine<T>
    {
        T Owner { get; set; }
        void Update();
        void FixedUpdate();
        void OnPress(bool isDown);
        void ChangeState<TE>() where TE : IDiState<T>;
    }
}
