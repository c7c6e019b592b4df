/*
 * Holds a default value set once at construction; ConfiguredPlayerPrefs builds one for each load
 * or save from the configured default string.
 */
namespace CustomPlayerPrefs.DependencyInjection.General.Multi.Prefs
{
    internal class PlayerPref<T> : IPlayerPref<T>
    {
        #region Constructors

        public PlayerPref(T defaultValue)
        {
            Default = defaultValue;
        }

        #endregion

        #region Properties

        public T Default { get; private set; }

        #endregion
    }
}
