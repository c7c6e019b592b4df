// Stand-in of CodeStage AntiCheat's obscured types: ObscuredPrefs keeps XOR-obscured keys and values in PlayerPrefs.
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public sealed class ObscuredString
	{
		public static string EncryptDecrypt(string value, string key)
		{
			if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(key)) return value;
			var result = new StringBuilder(value.Length);
			for (int i = 0; i < value.Length; i++) result.Append((char)(value[i] ^ key[i % key.Length]));
			return result.ToString();
		}
	}

	public static class ObscuredPrefs
	{
		private const string CryptoKey = "obscured-prefs";

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(Obscure(key), Obscure(value ?? ""));
		}

		public static string GetString(string key)
		{
			string obscuredKey = Obscure(key);
			return PlayerPrefs.HasKey(obscuredKey) ? Reveal(PlayerPrefs.GetString(obscuredKey)) : "";
		}

		public static void Save() { PlayerPrefs.Save(); }

		private static string Obscure(string text)
		{
			string xored = ObscuredString.EncryptDecrypt(text, CryptoKey);
			var bytes = new byte[xored.Length * 2];
			Buffer.BlockCopy(xored.ToCharArray(), 0, bytes, 0, bytes.Length);
			return Convert.ToBase64String(bytes);
		}

		private static string Reveal(string stored)
		{
			byte[] bytes;
			try { bytes = Convert.FromBase64String(stored); }
			catch (FormatException) { return ""; }
			var chars = new char[bytes.Length / 2];
			Buffer.BlockCopy(bytes, 0, chars, 0, chars.Length * 2);
			return ObscuredString.EncryptDecrypt(new string(chars), CryptoKey);
		}
	}
}
