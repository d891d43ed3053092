/*
 * Provides a persistent JSON save and load service that stays alive across scene loads. On Awake
 * it registers itself in StaticContainer under StaticType.JsonParcer, and on destroy it clears
 * that slot. SaveData serializes an object with JsonUtility and writes it to a .json file whose
 * folder is derived from the asset bundle type. GetData rebuilds the same path, reads the text and
 * parses it back. It also keeps a subscriber list, and Event forwards messages to that list.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

namespace CyreLor
{
    public class JsonParcer : MonoBehaviour, IJsonParcer
    {
        /// <summary>
        /// Created lazily through Subscribers, so no member has to check it for null.
        /// </summary>
        private List<ISubscriber> subscribers;
        public List<ISubscriber> Subscribers
        {
            get
            {
                if (subscribers == null)
                {
                    subscribers = new List<ISubscriber>();
                }
                return subscribers;
            }
        }
        /// <summary>
        /// Ignores null and already registered subscribers, so one subscriber never receives the
        /// same event twice.
        /// </summary>
        public void AddSubscriber(ISubscriber subscriber)
        {
            if (subscriber == null)
            {
                return;
            }
            if (Subscribers.Contains(subscriber))
            {
                return;
            }
            Subscribers.Add(subscriber);
        }
        public void RemoveSubscriber(ISubscriber subscriber)
        {
            Subscribers.Remove(subscriber);
        }
        /// <summary>
        /// Reads Count before every iteration, so a subscriber added during the loop is also
        /// reached in the same call.
        /// </summary>
        public void Event(Message message, params object[] parameters)
        {
            for (int i = 0; i < Subscribers.Count; i++)
            {
                Subscribers[i].Reaction(message, parameters);
            }
        }

        /// <summary>
        /// When set, the built JSON and file paths are logged on save and load.
        /// </summary>
        [SerializeField] private bool debug = true;

        public string Description { get { return "[JsonParcer] " + name; } set { name = value; } }
        public virtual void Reaction(Message message, params object[] parameters) { }
        public bool IsEmpty
        {
            get
            {
                return false;
            }
        }
        public StaticType StaticType
        {
            get
            {
                return CyreLor.StaticType.JsonParcer;
            }
        }
        public void SaveInstance()
        {
            StaticContainer.Set(StaticType, this);
        }
        public void DeleteInstance()
        {
            StaticContainer.Set(StaticType, null);
        }
        /// <summary>
        /// DontDestroyOnLoad keeps this object alive between scenes, so the StaticContainer entry
        /// stays valid until OnDestroy clears it.
        /// </summary>
        private void Awake()
        {
            DontDestroyOnLoad(this);
            SaveInstance();
        }
        private void OnDestroy()
        {
            DeleteInstance();
            ((ISender)StaticContainer.Get(CyreLor.StaticType.UI)).RemoveSubscriber(this);
        }
        private void Start()
        {

        }

        private void SaveToFile()
        {

        }

        /// <summary>
        /// The object is serialized once for writing; the debug log serializes it a second time
        /// only for output.
        /// </summary>
        public void SaveData<T>(T obj, AssetBundleType type, string path)
        {
            string json = JsonUtility.ToJson(obj);
            if (debug) { Debug.LogFormat("JSON: {0}", JsonUtility.ToJson(obj)); }
            SaveTextToFile(json, type, path);
        }
        /// <summary>
        /// Builds persistentDataPath/assetbundles/&lt;type&gt;/json/&lt;type in lower
        /// case&gt;/&lt;path&gt;.json. In the editor the whole prefix is replaced by
        /// streamingAssetsPath, so a path of "levels" gives streamingAssetsPath/json/&lt;type in
        /// lower case&gt;/levels.json. The missing folders are created before the file is written.
        /// </summary>
        private void SaveTextToFile(string text, AssetBundleType type, string path)
        {
            string filePath = Path.Combine(Application.persistentDataPath, "assetbundles");
            filePath = Path.Combine(filePath, type.ToString());
            if (Application.isEditor)
            {
                filePath = Application.streamingAssetsPath;
            }
            filePath = Path.Combine(filePath, "json");
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            // The type folder is made lower case here, while the assetbundles subfolder above
            // keeps the enum's own casing.
            filePath = Path.Combine(filePath, type.ToString().ToLower());
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            filePath = Path.Combine(filePath, path);
            filePath += ".json";
            if (debug) { Debug.LogErrorFormat("Try to save to file '{0}': '{1}'", path, filePath); }
            SaveTextToFile(text, filePath);
        }
        /// <summary>
        /// The old file is deleted first because the writer below opens in append mode, so without
        /// the delete the new JSON would be added after the old content.
        /// </summary>
        private void SaveTextToFile(string text, string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            StreamWriter write = new StreamWriter(path, true);
            write.Write(text);
            write.Close();
        }
        public T GetData<T>(string json)
        {
            return JsonUtility.FromJson<T>(json);
        }
        /// <summary>
        /// Must build the same path as SaveTextToFile, or saved data will not be found. Unlike
        /// saving, it creates no folders.
        /// </summary>
        public T GetData<T>(AssetBundleType type, string path)
        {
            string filePath = Path.Combine(Application.persistentDataPath, "assetbundles");
            filePath = Path.Combine(filePath, type.ToString());
            if (Application.isEditor)
            {
                filePath = Application.streamingAssetsPath;
            }
            filePath = Path.Combine(filePath, "json");
            filePath = Path.Combine(filePath, type.ToString().ToLower());
            filePath = Path.Combine(filePath, path);
            filePath += ".json";
            if (debug) { Debug.LogErrorFormat("Try to load from file '{0}': '{1}'", path, filePath); }
            string json = LoadTextFromFile(filePath);
            if (debug) { Debug.LogErrorFormat("Try to parse json: {0}", json); }
            return GetData<T>(json);
        }
        /// <summary>
        /// Returns null for a null or empty path. It returns an empty string, and logs an error,
        /// when the file does not exist.
        /// </summary>
        private string LoadTextFromFile(string path)
        {
            if (path.IsNullOrEmpty())
            {
                return null;
            }
            if (!File.Exists(path))
            {
                Debug.LogErrorFormat("Try to load from file '{0}' - DOES NOT EXIST!", path);
                return "";
            }
            return File.ReadAllText(path);
        }
    }
}
