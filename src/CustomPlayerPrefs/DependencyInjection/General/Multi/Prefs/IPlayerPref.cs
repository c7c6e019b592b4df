/*
 * Carries the default value that a stored setting of type T falls back to.
 */
namespace CustomPlayerPrefs.DependencyInjection.General.Multi.Prefs
{
    public interface IPlayerPref<T>
    {
        T Default { get; }
    }
}
