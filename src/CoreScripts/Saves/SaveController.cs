/*
 * Static wrapper over SPlayerPrefs. It stores objects as JSON with full type names under a key and
 * loads them back through SaveTypesBinder. It can also load the same kind of JSON from a UTF-16
 * file in a Saves folder next to the data path. It offers typed get and set calls. The typed
 * getters return the caller's default when the key is missing. The typed setters call Save right
 * after writing, but SavePrefData, DeleteKey and DeleteAll do not. GetSaveBytes and DeleteSaveGame
 * work only on the fixed key "Data".
 */
using System.IO;
using System.Text;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine;

namespace CoreScripts.Saves
{
    public static class SaveController
    {
        [PublicAPI]
        public static bool HasSaveGame(string prefKey)
        {
            return SPlayerPrefs.HasKey(prefKey);
        }

        [PublicAPI]
        public static bool SavePrefData<T>([NotNull] string prefKey, [NotNull] T serializableObject)
        {
            bool success = false;
            string dataToSave = string.Empty;

            // TypeNameHandling.All writes a $type entry for every object so polymorphic fields
            // come back as their real types. Both loaders use the same setting to read those
            // entries.
            var jsonSettings = new JsonSerializerSettings {TypeNameHandling = TypeNameHandling.All};
            dataToSave = JsonConvert.SerializeObject(serializableObject, jsonSettings);

            // Only PlayerPrefsException is caught, and it becomes a false result. A serialization
            // error above happens outside the try block and propagates to the caller.
            try
            {
                SPlayerPrefs.SetString(prefKey, dataToSave);
                success = true;
            }
            catch (PlayerPrefsException)
            {
                success = false;
            }

            return success;
        }

        [CanBeNull, PublicAPI]
        public static T LoadPrefData<T>(string prefKey)
        {
            string dataToLoad = string.Empty;


            // A missing key returns default(T), which is null for reference types, without parsing
            // anything.
            if (!HasSaveGame(prefKey)) return default;

            dataToLoad = SPlayerPrefs.GetString(prefKey, string.Empty);

            // SaveTypesBinder decides how the $type names in the stored JSON become types during
            // loading.
            var jsonSettings = new JsonSerializerSettings {TypeNameHandling = TypeNameHandling.All, SerializationBinder = new SaveTypesBinder()};
            return JsonConvert.DeserializeObject<T>(dataToLoad, jsonSettings);
        }

        [CanBeNull]
        public static T LoadPrefDataFromDisk<T>([NotNull] string prefKey, [NotNull] string version)
        {
            string dataToLoad = string.Empty;

            // The path points to a Saves folder one level above Application.dataPath. The file has
            // an .xml name, but its content is parsed as JSON below.
            string path =
                $"{Application.dataPath}/../Saves/SavedData_{prefKey}_{version}.xml";

            // A missing file throws UnityException, unlike LoadPrefData, which returns default.
            if (!File.Exists(path))
            {
                throw new UnityException($"Save by path {path} doesn't exist!");
            }

            using (var source = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                byte[] data = new byte[source.Length];
                source.Read(data, 0, data.Length);
                // Encoding.Unicode decodes the bytes as UTF-16 little-endian, so the file must be
                // written in that encoding.
                dataToLoad = Encoding.Unicode.GetString(data);
                source.Close();
            }

            var jsonSettings = new JsonSerializerSettings {TypeNameHandling = TypeNameHandling.All, SerializationBinder = new SaveTypesBinder()};
            return JsonConvert.DeserializeObject<T>(dataToLoad, jsonSettings);
        }

        [PublicAPI]
        public static byte[] GetSaveBytes()
        {
            string dataToLoad = SPlayerPrefs.GetString("Data", string.Empty);
            // Returns the UTF-8 bytes of the "Data" entry. If the key is missing, the result is an
            // empty array.
            return Encoding.UTF8.GetBytes(dataToLoad);
        }

        [PublicAPI]
        public static void DeleteSaveGame()
        {
            SPlayerPrefs.DeleteKey("Data");
        }

        [PublicAPI]
        public static bool GetBool([NotNull] string key, bool defaultValue)
        {
            // The HasKey check makes the caller's defaultValue apply to a missing key. The false
            // passed to SPlayerPrefs.GetBool is used only by that call.
            return SPlayerPrefs.HasKey(key) == false ? defaultValue : SPlayerPrefs.GetBool(key, false);
        }

        [PublicAPI]
        public static void SetBool([NotNull] string key, bool value)
        {
            SPlayerPrefs.SetBool(key, value);
            // Every typed setter writes to disk at once with Save, so a single value survives even
            // if the program stops right after.
            SPlayerPrefs.Save();
        }

        [PublicAPI]
        public static float GetFloat([NotNull] string key, float defaultValue)
        {
            return SPlayerPrefs.HasKey(key) == false ? defaultValue : SPlayerPrefs.GetFloat(key, 0f);
        }

        [PublicAPI]
        public static void SetFloat([NotNull] string key, float value)
        {
            SPlayerPrefs.SetFloat(key, value);
            SPlayerPrefs.Save();
        }

        [PublicAPI]
        public static int GetInt([NotNull] string key, int defaultValue)
        {
            return SPlayerPrefs.HasKey(key) == false ? defaultValue : SPlayerPrefs.GetInt(key, 0);
        }

        [PublicAPI]
        public static void SetInt([NotNull] string key, int value = 0)
        {
            SPlayerPrefs.SetInt(key, value);
            SPlayerPrefs.Save();
        }

        [PublicAPI]
        public static string GetString([NotNull] string key, string defaultValue)
        {
            return SPlayerPrefs.HasKey(key) == false ? defaultValue : SPlayerPrefs.GetString(key, string.Empty);
        }

        [PublicAPI]
        public static void SetString([NotNull] string key, string value)
        {
            SPlayerPrefs.SetString(key, value);
            SPlayerPrefs.Save();
        }

        [PublicAPI]
        public static void DeleteKey([NotNull] string key)
        {
            SPlayerPrefs.DeleteKey(key);
        }

        [PublicAPI]
        public static bool HasKey(string key)
        {
            return SPlayerPrefs.HasKey(key);
        }

        [PublicAPI]
        public static void DeleteAll()
        {
            SPlayerPrefs.DeleteAll();
        }
    }
}
