/*
 * Holds one tip's data as an asset created from the Entity/TipItem menu and exposes it through
 * ITipEntity. Most fields can be changed through properties, while name, description and item type
 * are read-only.
 */
using CyreLor.UI;
using UnityEngine;

namespace CyreLor.UI
{
    [CreateAssetMenu(menuName = "Entity/TipItem")]
    public class TipEntity : ScriptableObject, ITipEntity
    {
        [SerializeField] private int id = -1;
        [SerializeField] private string title = "";
        [SerializeField] private float timeToReading = 5;
        [SerializeField] private string icon = "";
        [SerializeField] private string description = "";
        [SerializeField] private TipType type = TipType.None;
        [SerializeField] private int level = 0;
        [SerializeField] private UIItemType itemType = UIItemType.ItemTip;

        public float TimeToReading { get => timeToReading; set => timeToReading = value; }
        public int Level { get => level; set => level = value; }
        public int ID { get => id; set => id = value; }
        public TipType Type { get => type; set => type = value; }
        public string Title { get => title; set => title = value; }
        public string Icon { get => icon; set => icon = value; }

        /// <summary>
        /// Name is the asset's Unity object name, which is separate from Title.
        /// </summary>
        public string Name => name;
        public string Description => description;
        public UIItemType ItemType => itemType;


    }
}
