/*
 * Creates state objects of a requested type for state machines whose owner is T.
 */
namespace Assets.Scripts.DiFsm
{
    public interface IDiStateFactory<T>
    {
        TE CreateState<TE>();
    }
}
