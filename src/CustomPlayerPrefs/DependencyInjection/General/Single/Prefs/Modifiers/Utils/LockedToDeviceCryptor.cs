/*
 * Encodes preference keys and values and ties stored values to this device. Keys pass through
 * ObscuredString.EncryptDecrypt and then Base64. Values get the same treatment and are followed by
 * a checksum and the device hash, forming "encoded:checksum:devicehash". DecryptValue reverses the
 * encoding and returns the value only when a third part is present and matches this device's hash.
 * Otherwise, or when the Base64 is invalid, it returns an empty string. The device hash is the
 * checksum of SystemInfo.deviceUniqueIdentifier, computed on first use and then cached.
 */
using System;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace CustomPlayerPrefs.DependencyInjection.General.Single.Prefs.Modifiers.Utils
{
    internal class LockedToDeviceCryptor : ILockedToDeviceCryptor
    {
        #region Fields

        /// <summary>
        /// Filled lazily by DeviceHash.
        /// </summary>
        private string _deviceHash;

        #endregion

        #region Constructors

        public LockedToDeviceCryptor()
        {
            EncryptionKey = "f806e6";
        }

        #endregion

        #region Properties

        /// <summary>
        /// The same key is used to encode, decode and checksum, so changing it makes previously
        /// stored keys and values unreadable.
        /// </summary>
        public string EncryptionKey { get; set; }

        #endregion

        #region Methods

        public string EncryptKey(string key)
        {
            // The same call both encrypts and decrypts, which is why DecryptValue uses it too.
            key = ObscuredString.EncryptDecrypt(key, EncryptionKey);

            // The Base64 alphabet has no ':', so the encoded part never clashes with the
            // separators added in EncryptValue.
            key = Convert.ToBase64String(Encoding.UTF8.GetBytes(key));

            return key;
        }

        public string EncryptValue(string value)
        {
            value = ObscuredString.EncryptDecrypt(value, EncryptionKey);
            value = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));

            // The checksum covers the encoded value joined with the device hash, so moving a value
            // to another device changes both appended parts.
            value += ":" + CalculateChecksum(value + DeviceHash) + ":" + DeviceHash;

            return value;
        }

        private string CalculateChecksum(string input)
        {
            int checksum = 0;
            byte[] bytes = Encoding.UTF8.GetBytes(input + EncryptionKey);
            int charCount = bytes.Length;
            // XOR with 64 sets bit 6 for short keys; a 10-character key gives 10 ^ 64 = 74.
            int divHelper = EncryptionKey.Length ^ 64;

            for (int i = 0; i < charCount; i++)
            {
                byte ch = bytes[i];
                // Precedence makes this (ch * (i + divHelper)) % 3, so each byte adds itself plus
                // 0 to 2. For byte 65 at i = 0 with divHelper 74, 4810 % 3 = 1, which adds 66.
                checksum += ch + ch * (i + divHelper) % 3;
            }

            // Uppercase hex with at least two digits, so a sum of 66 becomes "42". Larger sums
            // produce more digits, and the output never contains ':'.
            return checksum.ToString("X2");
        }

        public string DecryptValue(string value)
        {
            var values = value.Split(':');

            // Input with no ':' is treated as unreadable.
            if (values.Length < 2)
            {
                return string.Empty;
            }

            var valueToDecrypt = values[0];

            byte[] bytes;
            try
            {
                // Invalid Base64 throws FormatException, which is mapped to an empty result.
                bytes = Convert.FromBase64String(valueToDecrypt);
            }
            catch
            {
                return string.Empty;
            }

            valueToDecrypt = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

            var decryptedValue = ObscuredString.EncryptDecrypt(valueToDecrypt, EncryptionKey);

            if (values.Length >= 3)
            {
                var deviceHash = values[2];

                if (deviceHash != DeviceHash)
                {
                    decryptedValue = string.Empty;
                }
            }
            else
            {
                // Two-part input lacks the device hash and is rejected as well.
                decryptedValue = string.Empty;
            }

            return decryptedValue;
        }

        private string DeviceHash
        {
            get
            {
                // Because the checksum string is never empty, the identifier is computed only
                // once.
                if (string.IsNullOrEmpty(_deviceHash))
                {
                    _deviceHash = GetDeviceId();
                }

                return _deviceHash;
            }
        }

        private string GetDeviceId()
        {
            string result = string.Empty;

            if (string.IsNullOrEmpty(result))
            {
                result = SystemInfo.deviceUniqueIdentifier;
            }

            // The raw device identifier is not stored; only its checksum appears in saved values.
            return CalculateChecksum(result);
        }

        #endregion
    }
}
