/*
 * Defines every setting the game stores: id, value type, default as a string, backend and an
 * optional LockedToDevice modifier. The control settings and the restore flag live in device
 * PlayerPrefs. Each of the six episode finished flags is kept twice: once locked to the device in
 * PlayerPrefs, and once as a plain _cloud copy in Icloud. The per-episode and overall high scores
 * are strings in Icloud.
 */
namespace CustomPlayerPrefs.Prefs.Config
{
    internal static class GamePrefsConfig
    {
        /// <summary>
        /// Returns a new table on each call. ConfiguredPlayerPrefs never reads Type and parses
        /// Default into the type of the getter used, so "0" must be read with GetInt, "false" with
        /// GetBool, and the empty defaults only as strings.
        /// </summary>
        public static PrefsConfig Create()
        {
            // Preferences and Modifiers are filled by collection initializers, which call Add on
            // existing lists, so PrefsConfig and PrefConfig must create those lists themselves.
            return new PrefsConfig
            {
                Preferences =
                {
                    new PrefConfig { Id = "ControlType", Type = "int", Default = "0", Storage = "PlayerPrefs" },
                    new PrefConfig { Id = "controlRegisteredUsages", Type = "int", Default = "0", Storage = "PlayerPrefs" },
                    new PrefConfig { Id = "transactionsRestored", Type = "bool", Default = "false", Storage = "PlayerPrefs" },
                    new PrefConfig { Id = "finished_EP01", Type = "bool", Default = "false", Modifiers = { "LockedToDevice" }, Storage = "PlayerPrefs" },
                    new PrefConfig { Id = "finished_EP02", Type = "bool", Default = "false", Modifiers = { "LockedToDevice" }, Storage = "PlayerPrefs" },
                    new PrefConfig { Id = "finished_EP03", Type = "bool", Default = "false", Modifiers = { "LockedToDevice" }, Storage = "PlayerPrefs" },
                    new PrefConfig { Id = "finished_EP04", Type = "bool", Default = "false", Modifiers = { "LockedToDevice" }, Storage = "PlayerPrefs" },
                    new PrefConfig { Id = "finished_EP05", Type = "bool", Default = "false", Modifiers = { "LockedToDevice" }, Storage = "PlayerPrefs" },
                    new PrefConfig { Id = "finished_EP06", Type = "bool", Default = "false", Modifiers = { "LockedToDevice" }, Storage = "PlayerPrefs" },
                    new PrefConfig { Id = "finished_EP01_cloud", Type = "bool", Default = "false", Storage = "Icloud" },
                    new PrefConfig { Id = "finished_EP02_cloud", Type = "bool", Default = "false", Storage = "Icloud" },
                    new PrefConfig { Id = "finished_EP03_cloud", Type = "bool", Default = "false", Storage = "Icloud" },
                    new PrefConfig { Id = "finished_EP04_cloud", Type = "bool", Default = "false", Storage = "Icloud" },
                    new PrefConfig { Id = "finished_EP05_cloud", Type = "bool", Default = "false", Storage = "Icloud" },
                    new PrefConfig { Id = "finished_EP06_cloud", Type = "bool", Default = "false", Storage = "Icloud" },
                    new PrefConfig { Id = "highscore_EP01", Type = "string", Default = "", Storage = "Icloud" },
                    new PrefConfig { Id = "highscore_EP02", Type = "string", Default = "", Storage = "Icloud" },
                    new PrefConfig { Id = "highscore_EP03", Type = "string", Default = "", Storage = "Icloud" },
                    new PrefConfig { Id = "highscore_EP04", Type = "string", Default = "", Storage = "Icloud" },
                    new PrefConfig { Id = "highscore_EP05", Type = "string", Default = "", Storage = "Icloud" },
                    new PrefConfig { Id = "highscore_EP06", Type = "string", Default = "", Storage = "Icloud" },
                    new PrefConfig { Id = "highscore_ALL", Type = "string", Default = "", Storage = "Icloud" }
                }
            };
        }
    }
}
