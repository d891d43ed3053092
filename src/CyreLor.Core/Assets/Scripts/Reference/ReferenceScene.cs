/*
 * Describes a scene or map entry: its description, picture, scene path, themes, availability,
 * battle flag, map type and location. Through IMapEntity it can appear as a map item. Serialize
 * and Deserealize mirror each other key by key, storing enums as long values and the theme list as
 * a list of longs. Sprites are looked up by name through the resources loader when their
 * properties are read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Конфиг сцен.
    /// </summary>
    [System.Serializable]
    public class ReferenceScene : Reference, IMapEntity
    {
        [SerializeField] private string description = "";
        [SerializeField] private string picture = "";
        [SerializeField] private string path = "";
        [SerializeField] private List<MapTheme> themes;
        [SerializeField] private bool isAvailable = true;
        [SerializeField] private bool isBattle;
        [SerializeField] private MapType mapType;
        /// <summary>
        /// This default holds only until Deserealize runs, which overwrites it with whatever the
        /// dictionary holds under location.
        /// </summary>
        [SerializeField] private string location = "iMoscow";
        public string Location => location;
        /// <summary>
        /// Карта доступна.
        /// </summary>
        public bool IsAvailable
        {
            get { return isAvailable; }
            set { isAvailable = value; }
        }
        /// <summary>
        /// ID is neither written by Serialize nor read by Deserealize, so it does not survive a
        /// round trip.
        /// </summary>
        public int ID { get; set; }
        public string Description { get => description; set => description = value; }
        /// <summary>
        /// The loader is called on every read, and the picture field supplies the resource name
        /// passed to Load.
        /// </summary>
        public Sprite PictureSprite => StaticType.ResourcesLoader.Instance<IResourcesLoader>().Load<Sprite>(picture);
        public Sprite IconSprite => StaticType.ResourcesLoader.Instance<IResourcesLoader>().Load<Sprite>(Icon);
        public MapType MapType => mapType;
        public UIItemType ItemType => UIItemType.ItemMap;
        public string Path => path;
        public List<MapTheme> Themes => themes;
        public bool IsBattle => isBattle;

        public ReferenceScene(Dictionary<string, object> dictionary) :  base(dictionary) {}
        public ReferenceScene() : base() { }
        public override Dictionary<string, object> Serialize()
        {
            var result = base.Serialize();
            result["description"] = description;
            result["path"] = path;
            result["picture"] = picture;
            result["isBattle"] = isBattle;
            result["mapType"] = (long)mapType;
            result["isAvailable"] = IsAvailable;
            result["location"] = location;
            // A null theme list stays null instead of becoming an empty list; two themes with
            // underlying values 2 and 5 are stored as [2, 5].
            result["themes"] = themes?.ConvertAll(theme => (long)theme);
            return result;
        }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            description = dictionary.Extract<string>("description");
            path = dictionary.Extract<string>("path");
            picture = dictionary.Extract<string>("picture");
            isBattle = dictionary.Extract<bool>("isBattle");
            mapType = (MapType)dictionary.Extract<long>("mapType");
            isAvailable = dictionary.Extract<bool>("isAvailable");
            location = dictionary.Extract<string>("location");
            // This reverses the long conversion, and a null extracted list leaves themes null.
            themes = dictionary.Extract<List<long>>("themes")?.ConvertAll(theme => (MapTheme)theme);
        }
    }
}
