/*
 * A battle map entity built from a path alone: its type, battle flag and UI item type are fixed,
 * and only Path is set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class MapEntitySimple : IMapEntity
    {
        public bool IsAvailable { get; set; }
        public bool IsBattle => true;

        public string Path { get; private set; }

        public string Location { get; private set; }

        public List<MapTheme> Themes { get; private set; }

        public MapType MapType => MapType.Battle;

        public Sprite IconSprite { get; private set; }

        public Sprite PictureSprite { get; private set; }

        public int ID { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public string Icon { get; private set; }

        public UIItemType ItemType => UIItemType.ItemMap;

        /// <summary>
        /// Every other property keeps its default of null or 0, as the class never assigns them;
        /// each creation is logged as a warning.
        /// </summary>
        public MapEntitySimple(string path)
        {
            this.Path = path;
            Debug.LogWarningFormat("Create map: {0}", path);
        }
    }
}
