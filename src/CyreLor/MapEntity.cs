/*
 * Serialized asset data for one map, read through IMapEntity: its id, resource path, battle flag,
 * map type and availability, all read-only from code.
 */
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Карта из ассета (Resources/Entities/Maps), когда её нет в ReferenceScenes.
    /// </summary>
    public class MapEntity : ScriptableObject, IMapEntity
    {
        [SerializeField] private int id;
        [SerializeField] private string path = "";
        [SerializeField] private bool isBattle;
        [SerializeField] private MapType mapType;
        /// <summary>
        /// Defaults to true, so a new map asset is available unless this is cleared.
        /// </summary>
        [SerializeField] private bool isAvailable = true;

        public int ID => id;

        public string Path => path;

        public bool IsBattle => isBattle;

        public MapType MapType => mapType;

        public bool IsAvailable => isAvailable;
    }
}
