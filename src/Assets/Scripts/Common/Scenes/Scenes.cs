/*
 * Keeps one persistent scene controller that knows the game's maps and loads them on request. It
 * registers itself in StaticContainer, survives scene loads, and subscribes to the UI, Connector,
 * Master and Console channels, where it reacts to cheat and load-request messages. A load request
 * resolves a scene name, or a random battle map, to a map entity through a dictionary keyed by
 * lowercase path. It then loads the scene synchronously or by coroutine and broadcasts
 * LevelLoading progress to its own subscribers. When Unity reports the scene loaded, it sets the
 * current map and broadcasts LevelLoaded.
 */
using CyreLor.CONSOLE;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CyreLor
{
    public class Scenes : MonoBehaviour, ISceneManager
    {
        /// <summary>
        /// The getter prefixes the object name, but the setter writes the raw name, so setting
        /// "Main" reads back as "[Connector] Main".
        /// </summary>
        public string Description { get { return "[Connector] " + name; } set { name = value; } }

        #region ISubscriber

        private List<ISubscriber> subscribers = new List<ISubscriber>();

        public List<ISubscriber> Subscribers
        {
            get
            {
                if (subscribers == null) subscribers = new List<ISubscriber>();

                return subscribers;
            }
        }

        /// <summary>
        /// Ignores a subscriber that is already present, so registering twice never doubles its
        /// notifications.
        /// </summary>
        public void AddSubscriber(ISubscriber subscriber)
        {
            if (subscribers.Contains(subscriber)) return;

            subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(ISubscriber subscriber)
        {
            subscribers.Remove(subscriber);
        }

        /// <summary>
        /// Notifies subscribers in the order they were added and passes the parameters on
        /// unchanged; load progress and level events leave this class this way.
        /// </summary>
        public void Event(Message type, params object[] parameters)
        {
            for (int i = 0; i < subscribers.Count; i++)
            {
                subscribers[i].Reaction(type, parameters);
            }
        }

        #endregion

        #region IStatic

        public bool IsEmpty { get { return false; } }

        public StaticType StaticType { get { return StaticType.SceneManager; } }
        public void SaveInstance()
        {
            // Registers under StaticType.SceneManager so other code can reach this instance
            // through StaticContainer; DeleteInstance clears that slot.
            StaticContainer.Set(StaticType, this);
        }

        public void DeleteInstance()
        {
            StaticContainer.Set(StaticType, null);
        }
        #endregion

        #region Battle

        /// <summary>
        /// Map ID forced by the SetMap cheat; -1 means no restriction, and GetRandomMap then picks
        /// among all available battle maps.
        /// </summary>
        private int mapId = -1;
       

        public virtual void Reaction(Message message, params object[] parameters)
        {
            switch (message)
            {
                // Cheat messages carry the cheat kind and a float. SetMap stores the float as a
                // map ID, truncated by the int cast so 3.7 becomes 3, and Slomo uses it as
                // Time.timeScale.
                case Message.Cheat:
                  
                    switch (parameters.Get<Cheat>(0))
                    {
                        case Cheat.SetMap:
                            this.mapId = (int)parameters.Get<float>(0);
                            break;

                        case Cheat.Slomo:
                            Time.timeScale = parameters.Get<float>(0);

                            break;
                    }
                    break;

                case Message.LoadLevelRequest:
                    Debug.LogWarningFormat("LoadLevelRequest: {0}", parameters.ToStringDebug());
                    this.LoadLevelRequest(parameters);
                    break;
            }
        }

        [SerializeField]
        private List<IMapEntity> maps;
        private IMapEntity current;
        /// <summary>
        /// Maps keyed by lowercase path; built once by InitDictionary and extended later for scenes
        /// that were not listed.
        /// </summary>
        private Dictionary<string, IMapEntity> mapsDictionary;
        private List<string> battleScenes;

        public List<IMapEntity> Maps
        {
            get
            {
                // Fallback chain: the Scenes reference list first, then MapEntity assets under
                // Resources/Entities/Maps, and last a single entry for the active scene, so Maps
                // is never empty after this getter.
                if (maps == null || maps.Count == 0) maps = ExtensionsBase.GetRefs<ReferenceScenes>(ReferenceType.Scenes).Items.Convert<IMapEntity>();

                if (maps == null || maps.Count == 0) maps = Resources.LoadAll<MapEntity>("Entities/Maps").ToList<IMapEntity>();

                if (maps == null || maps.Count == 0)
                {
                    maps = new List<IMapEntity>() { new MapEntitySimple(SceneManager.GetActiveScene().path) };
                    this.InitDictionary();
                }
                return maps;
            }
        }

        protected Dictionary<string, IMapEntity> MapsDictionary
        {
            get
            {
                this.InitDictionary();
                return this.mapsDictionary;
            }
        }

        public IMapEntity CurrentMap { get { return current; } }

        public bool InBattle
        {
            get
            {
                // Falls back to the first map when nothing has loaded yet, so InBattle can be
                // asked before any LevelLoaded.
                if (this.current == null) this.current = this.Maps[0];
                return this.current.IsBattle;
            }
        }

        public virtual List<string> BattleScenes
        {
            get
            {
                if (this.battleScenes == null) this.battleScenes = new List<string>();
                return battleScenes;
            }
        }

        /// <summary>
        /// Linear filter over Maps into a new list; a type with no maps gives an empty list.
        /// </summary>
        public List<IMapEntity> GetMapsByType(MapType mapType)
        {
            List<IMapEntity> result = new List<IMapEntity>();

            for (int i = 0; i < Maps.Count; i++)
            {
                if (Maps[i].MapType == mapType)
                {
                    result.Add(Maps[i]);
                }
            }

            return result;
        }

        #endregion

        private void Awake()
        {
            SaveInstance();

            // Kept across scene loads so the sceneLoaded handler keeps firing; OnDestroy unhooks
            // it.
            DontDestroyOnLoad(this);
            SceneManager.sceneLoaded += LevelLoaded;

            // Reading Maps here fills the maps field that InitDictionary reads directly, so this
            // must run before any dictionary lookup.
            this.current = Maps[0];
        }

        private void Start()
        {
            StaticType.UI.AddSubscriber(this);
            StaticType.Connector.AddSubscriber(this);
            StaticType.Master.AddSubscriber(this);
            StaticType.Console.AddSubscriber(this);
        }

        private void InitDictionary()
        {
            // Built only once; maps added to the list afterwards are not indexed unless a caller
            // inserts them into the dictionary itself.
            if (this.mapsDictionary != null) return;

            this.mapsDictionary = new Dictionary<string, IMapEntity>();
            for (int i = 0; i < maps.Count; i++)
            {
                if (!this.mapsDictionary.ContainsKey(maps[i].Path))
                {
                    this.mapsDictionary.Add(maps[i].Path.ToLower(), maps[i]);
                }
            }
        }

        #region Load
        /// <summary>
        /// Parameters supply the scene name and an async flag. An empty name means a random battle
        /// map, and an unknown name aborts after GetMapEntity logs an error, before any event is
        /// sent.
        /// </summary>
        protected virtual void LoadLevelRequest(params object[] parameters)
        {
            string sceneName = parameters.Get<string>(0);

            if (string.IsNullOrEmpty(sceneName)) sceneName = this.GetRandomMap();

            IMapEntity entity = GetMapEntity(sceneName);
            if (entity == null) return;

            // Announces a battle before loading starts, so subscribers see ToBattle ahead of any
            // LevelLoading progress.
            this.SendEventOnRequest(sceneName, entity);

            bool async = parameters.Get<bool>(0);
            if (async)
            {
                StartCoroutine(this.LoadAsync(sceneName));
            }
            else
            {
                LoadLevel(sceneName);
            }
        }

        protected virtual void SendEventOnRequest(string sceneName, IMapEntity mapEntity)
        {
            if (mapEntity.IsBattle)
            {
                Event(Message.ToBattle, new object[] { sceneName, mapEntity });
            }
        }

        protected virtual IMapEntity GetMapEntity(string path)
        {
            if (!this.MapsDictionary.TryGetValue(path.ToLower(), out IMapEntity mapEntity))
            {
                Debug.LogErrorFormat(this, "Scene by name '{0}' is not found!", path);
                return null;
            }

            return mapEntity;
        }

        protected virtual void LoadLevel(string sceneName)
        {
            // Synchronous loads report fixed progress steps: 0.85 before the load, 0.95 after it,
            // and LevelLoaded later sends 1.
            Event(Message.LevelLoading, 0.85f);
            LoadLevelMethod(sceneName);
            Event(Message.LevelLoading, 0.95f);
        }

        protected virtual void LoadLevelMethod(string sceneName)
        {
            
        }

        /// <summary>
        /// Reports AsyncOperation.progress once per frame until the load finishes; the final 1
        /// comes from LevelLoaded.
        /// </summary>
        protected virtual IEnumerator LoadAsync(string sceneName)
        {
            AsyncOperation loader = SceneManager.LoadSceneAsync(sceneName);
            
            while (!loader.isDone)
            {
                Event(Message.LevelLoading, loader.progress);
                yield return null;
            }
        }

        /// <summary>
        /// Unity calls this for every loaded scene, including scenes not requested through this
        /// class.
        /// </summary>
        private void LevelLoaded(Scene scene, LoadSceneMode mode)
        {
            // Connector and Master are subscribed again on each load; UI and Console are not.
            StaticType.Connector.AddSubscriber(this);
            StaticType.Master.AddSubscriber(this);

            this.InitDictionary();

            // Looks up by lowercase scene name. An unlisted scene gets a simple entity registered
            // under its Path, so a later load of that scene finds it.
            if (!this.mapsDictionary.TryGetValue(scene.name.ToLower(), out this.current))
            {
                Debug.LogErrorFormat(this, "{0} is absent in maps, fix it!", scene.name);
                this.current = new MapEntitySimple(scene.name.ToLower());
                this.mapsDictionary[this.current.Path] = this.current;
            }

            // Non-battle maps turn the cursor back on when a cursor controller exists.
            if (!current.IsBattle)
            {
                if (StaticType.CursorController.Exists()) StaticType.CursorController.Instance<ICursorController>().EnableCursor(true);
            }

            Event(Message.LevelLoading, 1);

            Debug.LogFormat(this, "LevelLoaded: current.ID '{0}', current.Path '{1}', current.IsBattle '{2}'!".FormatString("color:orange"), current.ID, current.Path, current.IsBattle);
            // Subscribers receive ID, Path, IsBattle and the entity itself, in that order.
            Event(Message.LevelLoaded, current.ID, current.Path, current.IsBattle, current);
        }

        #endregion

        private void OnDestroy()
        {
            // Only the Console subscription is removed here. sceneLoaded must be unhooked because
            // it is a static event that would otherwise keep calling this destroyed component.
            DeleteInstance();
            StaticType.Console.RemoveSubscriber(this);

            SceneManager.sceneLoaded -= LevelLoaded;
        }

        #region Battle scene
        public virtual string GetRandomMap()
        {
            // Rebuilt on every call from maps that are both battle and available, and only those
            // matching mapId when the cheat set one; for example, mapId 2 leaves just the maps
            // whose ID is 2.
            battleScenes = new List<string>();
            for (int i = 0; i < this.Maps.Count; i++)
            {
                if (this.Maps[i].IsBattle && this.Maps[i].IsAvailable)
                {
                    if (this.mapId < 0 || this.Maps[i].ID == this.mapId)
                    {
                        battleScenes.Add(this.Maps[i].Path);
                    }
                }
            }

            return battleScenes.RandomElement();
        }

        #endregion
    }
}
