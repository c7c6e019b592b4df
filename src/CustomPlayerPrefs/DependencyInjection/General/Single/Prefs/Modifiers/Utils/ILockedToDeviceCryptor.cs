/*
 * Encrypts setting keys and values and decrypts values for settings carrying the LockedToDevice
 * modifier.
 */
namespace CustomPlayerPrefs.DependencyInjection.General.Single.Prefs.Modifiers.Utils
{
    public interface ILockedToDeviceCryptor
    {
        string EncryptionKey { get; set; }

        string EncryptKey(string key);

        string EncryptValue(string value);

        string DecryptValue(string value);
    }
}
