/*
 * Generic load, save and delete of one value type under a string key, with each call given the
 * setting's default. The empty sub-interfaces give each value type and backend, PlayerPrefs or
 * Icloud, a type of its own, so a container can hand ConfiguredPlayerPrefs a distinct storage for
 * each pairing.
 */
namespace CustomPlayerPrefs.DependencyInjection.General.Multi.Prefs
{
    public interface IPrefStorage<T>
    {
        void DeleteValue(string key, IPlayerPref<T> playerPref);

        bool SaveValue(string key, T value, IPlayerPref<T> playerPref);

        T LoadValue(string key, IPlayerPref<T> playerPref);
    }

    public interface IBoolPlayerPrefsStorage : IPrefStorage<bool>
    {
    }

    public interface IIntPlayerPrefsStorage : IPrefStorage<int>
    {
    }

    public interface IFloatPlayerPrefsStorage : IPrefStorage<float>
    {
    }

    public interface IStringPlayerPrefsStorage : IPrefStorage<string>
    {
    }

    public interface IBoolIcloudStorage : IPrefStorage<bool>
    {
    }

    public interface IIntIcloudStorage : IPrefStorage<int>
    {
    }

    public interface IFloatIcloudStorage : IPrefStorage<float>
    {
    }

    public interface IStringIcloudStorage : IPrefStorage<string>
    {
    }
}
