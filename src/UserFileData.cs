using UnityEngine;

namespace GameFrameWork
{
    /// <summary>
    /// The player's save, kept in PlayerPrefs. A key never set reads as 0, "" or false. Bools are
    /// stored as the ints 1 and 0.
    /// </summary>
    public class UserFileData
    {
        private static UserFileData _Instance;

        public static UserFileData GetInstance()
        {
            if (_Instance == null)
            {
                _Instance = new UserFileData();
            }
            return _Instance;
        }

        public int GetIntForKey(string key)
        {
            return PlayerPrefs.GetInt(key, 0);
        }

        public void SetIntForKey(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public string GetStringForKey(string key)
        {
            return PlayerPrefs.GetString(key, "");
        }

        public void SetStringForKey(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public bool GetBoolForKey(string key)
        {
            return PlayerPrefs.GetInt(key, 0) != 0;
        }

        public void SetBoolForKey(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
