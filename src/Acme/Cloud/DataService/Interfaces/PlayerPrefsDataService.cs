using System.Globalization;
using UnityEngine;

namespace Acme.Cloud.DataService.Interfaces
{
    /// <summary>
    /// IDataService over PlayerPrefs: numbers and flags as strings/ints, objects as JsonUtility
    /// JSON.
    /// </summary>
    public class PlayerPrefsDataService : IDataService
    {
        public bool Has(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public long GetLong(string key)
        {
            long value;
            // A missing key reads as "0", and text that is not an invariant-culture integer reads
            // as 0, so a bad entry never throws.
            return long.TryParse(PlayerPrefs.GetString(key, "0"), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public void SetLong(string key, long value)
        {
            // PlayerPrefs has no 64-bit integer, so longs are stored as invariant-culture strings.
            PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public string GetString(string key)
        {
            return PlayerPrefs.GetString(key, string.Empty);
        }

        public void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public T GetObject<T>(string key)
        {
            var json = PlayerPrefs.GetString(key, string.Empty);
            // A missing or empty entry gives default(T) without parsing, which is null for
            // classes.
            return string.IsNullOrEmpty(json) ? default(T) : JsonUtility.FromJson<T>(json);
        }

        public void SetObject<T>(string key, T value)
        {
            PlayerPrefs.SetString(key, JsonUtility.ToJson(value));
        }

        public void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
