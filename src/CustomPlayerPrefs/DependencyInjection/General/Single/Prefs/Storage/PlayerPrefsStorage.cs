/*
 * Stores typed preference values in Unity PlayerPrefs, with one class per type (bool, int, float,
 * string) and DeleteValue shared through the abstract base. Each SaveValue writes under the given
 * key and returns true. It does not call PlayerPrefs.Save, so the data reaches disk when Unity
 * saves it, on quit or on an explicit Save call. Each LoadValue passes playerPref.Default to the
 * PlayerPrefs getter, which returns that default when the key is missing.
 */
using CustomPlayerPrefs.DependencyInjection.General.Multi.Prefs;
using UnityEngine;

namespace CustomPlayerPrefs.DependencyInjection.General.Single.Prefs.Storage
{
	internal abstract class PlayerPrefsStorage<T> : IPrefStorage<T>
	{
	    #region Constructors

		protected PlayerPrefsStorage()
		{
		}

		#endregion

		#region Methods

		public void DeleteValue(string key, IPlayerPref<T> playerPref)
		{
            // Removes the key whatever its stored type; playerPref is not used.
            PlayerPrefs.DeleteKey(key);
        }

        public abstract bool SaveValue(string key, T value, IPlayerPref<T> playerPref);

        public abstract T LoadValue(string key, IPlayerPref<T> playerPref);

		#endregion
	}

    internal class BoolPlayerPrefsStorage : PlayerPrefsStorage<bool>, IBoolPlayerPrefsStorage
    {
        #region Methods

        public override bool SaveValue(string key, bool value, IPlayerPref<bool> playerPref)
        {
            // true becomes 1 and false becomes 0, because PlayerPrefs has no bool type.
            var v = value ? 1 : 0;
            PlayerPrefs.SetInt(key, v);
            return true;
        }

        public override bool LoadValue(string key, IPlayerPref<bool> playerPref)
        {
            // The default is converted to 1 or 0 so that a missing key yields playerPref.Default.
            var v = playerPref.Default ? 1 : 0;
            var iv = PlayerPrefs.GetInt(key, v);
            // Any nonzero int reads as true, so a stored 5 loads as true.
            return iv != 0;
        }

        #endregion
    }

    internal class IntPlayerPrefsStorage : PlayerPrefsStorage<int>, IIntPlayerPrefsStorage
    {
        #region Methods

        public override bool SaveValue(string key, int value, IPlayerPref<int> playerPref)
        {
            PlayerPrefs.SetInt(key, value);

            return true;
        }

        public override int LoadValue(string key, IPlayerPref<int> playerPref)
        {
            // Returns playerPref.Default when the key has never been set or has been deleted.
            return PlayerPrefs.GetInt(key, playerPref.Default);
        }

        #endregion
    }

    internal class FloatPlayerPrefsStorage : PlayerPrefsStorage<float>, IFloatPlayerPrefsStorage
    {
        #region Methods

        public override bool SaveValue(string key, float value, IPlayerPref<float> playerPref)
        {
            PlayerPrefs.SetFloat(key, value);

            return true;
        }

        public override float LoadValue(string key, IPlayerPref<float> playerPref)
        {
            // Reads with GetFloat, matching the SetFloat call used when saving.
            return PlayerPrefs.GetFloat(key, playerPref.Default);
        }

        #endregion
    }

    internal class StringPlayerPrefsStorage : PlayerPrefsStorage<string>, IStringPlayerPrefsStorage
    {
        #region Methods

        public override bool SaveValue(string key, string value, IPlayerPref<string> playerPref)
        {
            PlayerPrefs.SetString(key, value);

            return true;
        }

        public override string LoadValue(string key, IPlayerPref<string> playerPref)
        {
            // The default is passed straight through, so a null Default can come back as null for
            // a missing key.
            return PlayerPrefs.GetString(key, playerPref.Default);
        }

        #endregion
    }
}
