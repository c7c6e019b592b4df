/*
 * Typed get and set of stored settings by key, plus Save; CustomPrefs forwards its static calls to
 * whatever implements this.
 */
namespace CustomPlayerPrefs.DependencyInjection.General.Single.Prefs
{
    public interface IPlayerPrefs
    {
        bool GetBool(string key);

        void SetBool(string key, bool value);

        int GetInt(string key);

        void SetInt(string key, int value);

        string GetString(string key);

        void SetString(string key, string value);

        void Save();
    }
}
