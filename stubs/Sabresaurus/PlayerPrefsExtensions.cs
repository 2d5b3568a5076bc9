// Stand-in for the encrypted player-prefs library (Sabresaurus.PlayerPrefsExtensions): AES with a
// key of this stand-in's, as Base64 text. The same text always encrypts to the same output, as the
// save keys need. This is the save and master-data format.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Sabresaurus.PlayerPrefsExtensions
{
    public static class SimpleEncryption
    {
        static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("stand-in save key"));
        static readonly byte[] iv = MD5.HashData(Encoding.UTF8.GetBytes("stand-in save iv"));

        public static string EncryptString(string plainText)
        {
            using (Aes aes = Create())
            {
                return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), iv));
            }
        }

        public static string DecryptString(string cipherText)
        {
            using (Aes aes = Create())
            {
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipherText.Trim()), iv));
            }
        }

        static Aes Create()
        {
            Aes aes = Aes.Create();
            aes.Key = key;
            return aes;
        }
    }

    /// <summary>
    /// Keeps each value encrypted under "ENC-" + the encrypted key.
    /// </summary>
    public static class PlayerPrefsUtility
    {
        const string KEY_PREFIX = "ENC-";

        public static string GetEncryptedString(string key, string defaultValue = "")
        {
            string encryptedKey = KEY_PREFIX + SimpleEncryption.EncryptString(key);
            if (!PlayerPrefs.HasKey(encryptedKey))
            {
                return defaultValue;
            }
            return SimpleEncryption.DecryptString(PlayerPrefs.GetString(encryptedKey));
        }

        public static void SetEncryptedString(string key, string value)
        {
            PlayerPrefs.SetString(KEY_PREFIX + SimpleEncryption.EncryptString(key), SimpleEncryption.EncryptString(value));
        }
    }
}
