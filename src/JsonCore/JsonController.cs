/*
 * Turns classes into JSON and back with UnityEngine.JsonUtility, and keeps them in PlayerPrefs.
 * An instance keeps the GameState under its key, encrypted with its password (AES, key from the
 * password's SHA-256, a fresh IV in front) and written as Base64, so the stored text stays ASCII
 * for the cloud copy.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace JsonCore
{
    public class JsonController
    {
        public string key;
        string password;

        public JsonController(string key, string password)
        {
            this.key = key;
            this.password = password;
        }

        public void Save<T>(T data)
        {
            PlayerPrefs.SetString(key, Encrypt(JsonUtility.ToJson(data)));
            PlayerPrefs.Save();
        }

        /// <summary>
        /// With nothing readable stored under the key, a new game's state is given.
        /// </summary>
        public GameState Load()
        {
            GameState gameState = GetGameState(GetPlayerPrefs());
            if (gameState == null)
            {
                gameState = new GameState(true);
            }
            return gameState;
        }

        public string GetPlayerPrefs()
        {
            return PlayerPrefs.GetString(key, string.Empty);
        }

        /// <summary>
        /// Null when the data is empty or cannot be decrypted and read.
        /// </summary>
        public GameState GetGameState(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }
            try
            {
                return JsonUtility.FromJson<GameState>(Decrypt(data));
            }
            catch (Exception e)
            {
                Debug.LogWarning("Save data unreadable: " + e.Message);
                return null;
            }
        }

        public GameState DataToGameState(byte[] data)
        {
            return GetGameState(Encoding.ASCII.GetString(data));
        }

        string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = GetKey();
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(text);
                        cs.Write(bytes, 0, bytes.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        string Decrypt(string data)
        {
            byte[] bytes = Convert.FromBase64String(data);
            using (Aes aes = Aes.Create())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(bytes, iv, iv.Length);
                aes.Key = GetKey();
                aes.IV = iv;
                using (MemoryStream ms = new MemoryStream(bytes, iv.Length, bytes.Length - iv.Length))
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (StreamReader reader = new StreamReader(cs, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        byte[] GetKey()
        {
            using (SHA256 sha = SHA256.Create())
            {
                return sha.ComputeHash(Encoding.UTF8.GetBytes(password));
            }
        }

        public static string ClassToJsonString(object obj)
        {
            return JsonUtility.ToJson(obj);
        }

        public static T JsonStringToClass<T>(string json)
        {
            return JsonUtility.FromJson<T>(json);
        }

        public static void ClassToJsonStringPlayerPrefs(object obj, string key)
        {
            PlayerPrefs.SetString(key, ClassToJsonString(obj));
            PlayerPrefs.Save();
        }

        /// <summary>
        /// What ClassToJsonStringPlayerPrefs stored under the key; default when nothing is.
        /// </summary>
        public static T JsonStringPlayerPrefsToClass<T>(string key)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return default(T);
            }
            return JsonStringToClass<T>(PlayerPrefs.GetString(key));
        }
    }
}
