/*
 * A persistent key-value store on PlayerPrefs in which every value is saved as an AES-encrypted
 * string. Ints and floats are written with ToString and read back with Parse, both in the current
 * culture. Reads of a missing or empty entry return the default. Awake must run before any read or
 * write, because it creates the cipher.
 */
using System;
using com.zalrotor.airong.dp;
using UnityEngine;

namespace com.zalrotor.airong.utils.services
{
    public class ZalrotorLocalStorage : ZalrotorSingleton<ZalrotorLocalStorage>
	{
		private ZalrotorAES aes;

		public override void Awake()
		{
			base.Awake();

            aes = new ZalrotorAES();
		}

        public int GetInt(string key, int defaultValue = 0)
		{
			string value = PlayerPrefs.GetString(key, "");
            // A stored empty string counts as absent. Any other value is decrypted and must parse
            // as an int, or Parse throws.
            return value.Length > 0 ? Int32.Parse(aes.Decrypt(value)) : defaultValue;
		}

        public float GetFloat(string key, float defaultValue = 0.0f)
		{
			string value = PlayerPrefs.GetString(key, "");
            return value.Length > 0 ? float.Parse(aes.Decrypt(value)) : defaultValue;
		}

        public string GetString(string key, string defaultValue = "")
		{
			string value = PlayerPrefs.GetString(key, "");
            return value.Length > 0 ? aes.Decrypt(value) : defaultValue;
		}

        public void SetInt(string key, int value)
		{
			PlayerPrefs.SetString(key, aes.Encrypt(value.ToString()));
            // Each set writes to disk immediately through PlayerPrefs.Save.
            PlayerPrefs.Save();
        }
        
        public void SetFloat(string key, float value)
		{
			PlayerPrefs.SetString(key, aes.Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
        
        public void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, aes.Encrypt(value));
            PlayerPrefs.Save();
        }

        public void Reset()
		{
			// Deletes every PlayerPrefs key, including keys not written through this class.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
		}
	}
}
