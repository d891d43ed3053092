/*
 * Describes a hero unit through serialized fields: sprite, unit type, gallery slot, default flag,
 * unlocking purchase and quest requirement. Only isDefault goes through the dictionary form beside
 * the base data. All other fields come from the serialized values alone.
 */
using CyreLor;
using System;
using UnityEngine;
using System.Collections.Generic;

namespace CyreLor
{
    using static ExtensionsBase;

    [Serializable]
    public class ReferenceUnitHero : Reference
    {
        [SerializeField] private RequirementQuestComplete requirement;
        [SerializeField] private int galleryId;
        [SerializeField] private bool isDefault;
        [SerializeField] private Sprite unitSprite;
        [SerializeField] private string purchaseId;
        [SerializeField] private string typeUnit="";
        

        public int GalleryId { get => galleryId; private set { galleryId = value; } }
        /// <summary>
        /// DataUnitHero reads this to start a fresh hero selected and owned.
        /// </summary>
        public bool IsDefault => isDefault;
        public Sprite UnitSprite=> unitSprite;
        public string PurchaseId => purchaseId;

        public string TypeUnit => typeUnit;
        /// <summary>
        /// Exposed as IRequirement; DataUnitHero.Available does not consult it.
        /// </summary>
        public IRequirement Requirement => requirement;

        public override Dictionary<string, object> Serialize()
        {
            var serialize = base.Serialize();
            serialize["isDefault"] = isDefault;
            return serialize;
        }
        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            isDefault = Extract<bool>(dictionary, "isDefault");
        }
        public ReferenceUnitHero(Dictionary<string, object> dictionary) : base(dictionary)
        {
        }
    }
}
