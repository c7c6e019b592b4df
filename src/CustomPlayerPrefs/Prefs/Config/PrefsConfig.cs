/*
 * Plain data classes for preference configuration: a PrefsConfig holds a list of PrefConfig
 * entries, each with id, type, default, storage and modifier strings.
 */
using System.Collections.Generic;

// Configuration classes of the CustomPlayerPrefs.Prefs solution
namespace CustomPlayerPrefs.Prefs.Config
{
    public class PrefConfig
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public string Default { get; set; }

        public PrefConfig()
        {
            // The list starts empty rather than null, so entries can be added right after
            // construction.
            this.Modifiers = new List<string>();
        }

        public List<string> Modifiers { get; set; }
        public string Storage { get; set; }
    }

    public class PrefsConfig
    {
        public PrefsConfig()
        {
            this.Preferences = new List<PrefConfig>();
        }

        public List<PrefConfig> Preferences { get; set; }
    }
}
