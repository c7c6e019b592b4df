/*
 * Reads and writes game settings according to a table of configs, where each key's config picks
 * the backend, gives the default as a string and may carry the LockedToDevice modifier. Plain
 * values go to the typed storage of the chosen backend. Locked values are turned into strings,
 * encrypted and kept under an encrypted key in that backend's string storage, then decrypted and
 * parsed on load. Keys with no config are treated as PlayerPrefs values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts.Global;
using CustomPlayerPrefs.DependencyInjection.General.Multi.Prefs;
using CustomPlayerPrefs.DependencyInjection.General.Single.Prefs.Modifiers.Utils;
using CustomPlayerPrefs.Prefs.Config;

namespace CustomPlayerPrefs.DependencyInjection.General.Single.Prefs
{
    internal class ConfiguredPlayerPrefs : IPlayerPrefs
    {
        #region Fields

        private const string IcloudStorageName = "Icloud";
        private const string LockedToDeviceModifier = "LockedToDevice";

        private readonly Dictionary<string, PrefConfig> _configs = new Dictionary<string, PrefConfig>();
        private readonly ILockedToDeviceCryptor _cryptor;
        private readonly IBoolPlayerPrefsStorage _boolPlayerPrefsStorage;
        private readonly IBoolIcloudStorage _boolIcloudStorage;
        private readonly IIntPlayerPrefsStorage _intPlayerPrefsStorage;
        private readonly IIntIcloudStorage _intIcloudStorage;
        private readonly IStringPlayerPrefsStorage _stringPlayerPrefsStorage;
        private readonly IStringIcloudStorage _stringIcloudStorage;

        #endregion

        #region Constructors

        public ConfiguredPlayerPrefs(ILockedToDeviceCryptor cryptor,
            IBoolPlayerPrefsStorage boolPlayerPrefsStorage, IBoolIcloudStorage boolIcloudStorage,
            IIntPlayerPrefsStorage intPlayerPrefsStorage, IIntIcloudStorage intIcloudStorage,
            IStringPlayerPrefsStorage stringPlayerPrefsStorage, IStringIcloudStorage stringIcloudStorage)
        {
            _cryptor = cryptor;
            _boolPlayerPrefsStorage = boolPlayerPrefsStorage;
            _boolIcloudStorage = boolIcloudStorage;
            _intPlayerPrefsStorage = intPlayerPrefsStorage;
            _intIcloudStorage = intIcloudStorage;
            _stringPlayerPrefsStorage = stringPlayerPrefsStorage;
            _stringIcloudStorage = stringIcloudStorage;

            // Built once here; if an Id is repeated, the later config wins.
            foreach (var config in GamePrefsConfig.Create().Preferences)
            {
                _configs[config.Id] = config;
            }
        }

        #endregion

        #region Methods

        public bool GetBool(string key)
        {
            return Load(key, _boolPlayerPrefsStorage, _boolIcloudStorage);
        }

        public void SetBool(string key, bool value)
        {
            Store(key, value, _boolPlayerPrefsStorage, _boolIcloudStorage);
        }

        public int GetInt(string key)
        {
            return Load(key, _intPlayerPrefsStorage, _intIcloudStorage);
        }

        public void SetInt(string key, int value)
        {
            Store(key, value, _intPlayerPrefsStorage, _intIcloudStorage);
        }

        public string GetString(string key)
        {
            return Load(key, _stringPlayerPrefsStorage, _stringIcloudStorage);
        }

        public void SetString(string key, string value)
        {
            Store(key, value, _stringPlayerPrefsStorage, _stringIcloudStorage);
        }

        /// <summary>
        /// Flushes Unity's PlayerPrefs only; the Icloud storages are not called here.
        /// </summary>
        public void Save()
        {
            UnityEngine.PlayerPrefs.Save();
        }

        /// <summary>
        /// Returns the default when a locked value decrypts to nothing or fails to parse; for plain
        /// keys, any fallback is left to the storage.
        /// </summary>
        private T Load<T>(string key, IPrefStorage<T> playerPrefsStorage, IPrefStorage<T> icloudStorage)
        {
            var config = GetConfig(key);
            // Parsed before the branch, so a Default string that does not convert to T throws here
            // for plain and locked keys alike.
            var playerPref = new PlayerPref<T>(Parse<T>(config.Default));

            if (!config.Modifiers.Contains(LockedToDeviceModifier))
            {
                return Choose(config, playerPrefsStorage, icloudStorage).LoadValue(key, playerPref);
            }

            // A value saved on another device, or not saved at all, decrypts to an empty string.
            var stored = Choose(config, _stringPlayerPrefsStorage, _stringIcloudStorage)
                .LoadValue(_cryptor.EncryptKey(key), new PlayerPref<string>(string.Empty));
            var value = _cryptor.DecryptValue(stored);
            if (string.IsNullOrEmpty(value))
            {
                return playerPref.Default;
            }

            // For example, a stored "True" for a bool key parses to true, while "yes" raises
            // FormatException and yields the default; an int too large for Int32 raises
            // OverflowException, which is not caught here.
            try
            {
                return Parse<T>(value);
            }
            catch (FormatException)
            {
                return playerPref.Default;
            }
        }

        private void Store<T>(string key, T value, IPrefStorage<T> playerPrefsStorage, IPrefStorage<T> icloudStorage)
        {
            var config = GetConfig(key);

            if (!config.Modifiers.Contains(LockedToDeviceModifier))
            {
                Choose(config, playerPrefsStorage, icloudStorage).SaveValue(key, value, new PlayerPref<T>(Parse<T>(config.Default)));
                return;
            }

            // Locked values are kept as encrypted strings under an encrypted key.
            var encrypted = _cryptor.EncryptValue(Convert.ToString(value, CultureInfo.InvariantCulture));
            // Both sides use invariant culture, so true is written as "True" and Parse reads it
            // back as true whatever the device locale.
            Choose(config, _stringPlayerPrefsStorage, _stringIcloudStorage)
                .SaveValue(_cryptor.EncryptKey(key), encrypted, new PlayerPref<string>(string.Empty));
        }

        /// <summary>
        /// An unknown key gets a config made on the spot with Storage PlayerPrefs and Default left
        /// unset; it is not added to the table, so the warning repeats on every access.
        /// </summary>
        private PrefConfig GetConfig(string key)
        {
            PrefConfig config;
            if (!_configs.TryGetValue(key, out config))
            {
                MyLogger.Warning(string.Format("Pref '{0}' is not configured, kept in PlayerPrefs", key));
                config = new PrefConfig { Id = key, Storage = "PlayerPrefs" };
            }

            return config;
        }

        /// <summary>
        /// Only the exact, case-sensitive "Icloud" selects the Icloud storage; any other value,
        /// including an unset Storage, falls to PlayerPrefs.
        /// </summary>
        private static IPrefStorage<T> Choose<T>(PrefConfig config, IPrefStorage<T> playerPrefsStorage, IPrefStorage<T> icloudStorage)
        {
            return config.Storage == IcloudStorageName ? icloudStorage : playerPrefsStorage;
        }

        /// <summary>
        /// A null string yields default(T), such as 0, false or null; otherwise "0" becomes 0 and
        /// "false" becomes false, while "" for an int throws FormatException.
        /// </summary>
        private static T Parse<T>(string value)
        {
            return value == null ? default(T) : (T) Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
