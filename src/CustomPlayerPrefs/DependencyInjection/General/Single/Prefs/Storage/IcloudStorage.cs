/*
 * Stores typed preference values in JCloudData, with one class per type (bool, int, float, string)
 * and DeleteValue shared through the abstract base. Each SaveValue writes under the given key and
 * returns true without checking anything. Each LoadValue calls the matching JCloudData getter and
 * passes playerPref.Default as its default argument. Bools are written as the int 1 or 0, so they
 * share int storage.
 */
using CustomPlayerPrefs.DependencyInjection.General.Multi.Prefs;

namespace CustomPlayerPrefs.DependencyInjection.General.Single.Prefs.Storage
{
	internal abstract class IcloudStorage<T> : IPrefStorage<T>
	{
	    #region Constructors

		protected IcloudStorage()
		{
		}

		#endregion

		#region Methods

		public void DeleteValue(string key, IPlayerPref<T> playerPref)
		{
            // Only the key is used; playerPref is accepted to match the interface.
            JCloudData.DeleteKey(key);
        }

        public abstract bool SaveValue(string key, T value, IPlayerPref<T> playerPref);

        public abstract T LoadValue(string key, IPlayerPref<T> playerPref);

		#endregion
	}

    internal class BoolIcloudStorage : IcloudStorage<bool>, IBoolIcloudStorage
    {
        #region Methods

        public override bool SaveValue(string key, bool value, IPlayerPref<bool> playerPref)
        {
            // true becomes 1 and false becomes 0.
            var v = value ? 1 : 0;
            JCloudData.SetInt(key, v);
            return true;
        }

        public override bool LoadValue(string key, IPlayerPref<bool> playerPref)
        {
            // The default is converted the same way, so a missing bool pref falls back to
            // playerPref.Default.
            var v = playerPref.Default ? 1 : 0;
            var iv = JCloudData.GetInt(key, v);
            // Any nonzero int reads as true, so a stored 2 also loads as true.
            return iv != 0;
        }

        #endregion
    }

    internal class IntIcloudStorage : IcloudStorage<int>, IIntIcloudStorage
    {
        #region Methods

        public override bool SaveValue(string key, int value, IPlayerPref<int> playerPref)
        {
            JCloudData.SetInt(key, value);

            return true;
        }

        public override int LoadValue(string key, IPlayerPref<int> playerPref)
        {
            // The default comes from the pref, so every pref can carry its own fallback.
            return JCloudData.GetInt(key, playerPref.Default);
        }

        #endregion
    }

    internal class FloatIcloudStorage : IcloudStorage<float>, IFloatIcloudStorage
    {
        #region Methods

        public override bool SaveValue(string key, float value, IPlayerPref<float> playerPref)
        {
            JCloudData.SetFloat(key, value);

            return true;
        }

        public override float LoadValue(string key, IPlayerPref<float> playerPref)
        {
            // Floats use JCloudData's float getter and setter, not the int pair used for bools and
            // ints.
            return JCloudData.GetFloat(key, playerPref.Default);
        }

        #endregion
    }

    internal class StringIcloudStorage : IcloudStorage<string>, IStringIcloudStorage
    {
        #region Methods

        public override bool SaveValue(string key, string value, IPlayerPref<string> playerPref)
        {
            JCloudData.SetString(key, value);

            return true;
        }

        public override string LoadValue(string key, IPlayerPref<string> playerPref)
        {
            // The default is passed straight through, so a null Default can come back as null.
            return JCloudData.GetString(key, playerPref.Default);
        }

        #endregion
    }
}
