/*
 * A static front for stored settings: each call resolves IPlayerPrefs from the Autofac container
 * and forwards to it, so the container must already hold a registration for IPlayerPrefs before
 * the first call.
 */
using Assets.Scripts.DependencyInjection;
using Autofac;
using CustomPlayerPrefs.DependencyInjection.General.Single.Prefs;

public static class CustomPrefs
{
    /// <summary>
    /// Resolved on every access rather than kept in a field.
    /// </summary>
    private static IPlayerPrefs Prefs
    {
        get { return Di.Instance.Container.Resolve<IPlayerPrefs>(); }
    }

    public static int GetInt(string key)
    {
        return Prefs.GetInt(key);
    }

    public static void SetInt(string key, int value)
    {
        Prefs.SetInt(key, value);
    }

    public static bool GetBool(string key)
    {
        return Prefs.GetBool(key);
    }

    public static void SetBool(string key, bool value)
    {
        Prefs.SetBool(key, value);
    }

    public static string GetString(string key)
    {
        return Prefs.GetString(key);
    }

    public static void SetString(string key, string value)
    {
        Prefs.SetString(key, value);
    }

    public static void Save()
    {
        Prefs.Save();
    }
}
