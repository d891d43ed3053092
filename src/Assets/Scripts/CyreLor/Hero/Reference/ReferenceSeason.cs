/*
 * Describes a season through serialized fields: its gallery slot, whether it is the default one,
 * the purchase that unlocks it and a quest requirement. isDefault, purchaseId and galleryId
 * round-trip through Serialize and Deserealize under keys of the same names.
 */
using CyreLor;
using System;
using UnityEngine;
using System.Collections.Generic;

namespace CyreLor
{
    using static ExtensionsBase;

    [Serializable]
    public class ReferenceSeason : Reference
    {
        /// <summary>
        /// The requirement is not part of the dictionary form; it is set only through the
        /// serialized field.
        /// </summary>
        [SerializeField] private RequirementQuestComplete requirement;
        [SerializeField] private int galleryId;
        [SerializeField] private bool isDefault;
        [SerializeField] private string purchaseId;
        

        public int GalleryId { get => galleryId; private set { galleryId = value; } }
        public bool IsDefault => isDefault;
        public string PurchaseId => purchaseId;
        /// <summary>
        /// Exposed as IRequirement, which DataSeason.Available checks against the payer.
        /// </summary>
        public IRequirement Requirement => requirement;

        public override Dictionary<string, object> Serialize()
        {
            var serialize = base.Serialize();
            serialize["isDefault"] = isDefault;
            serialize["purchaseId"] = purchaseId;
            serialize["galleryId"] = galleryId;
            return serialize;
        }
        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            isDefault = Extract<bool>(dictionary, "isDefault");
            purchaseId = Extract<string>(dictionary, "purchaseId");
            galleryId = Extract<int>(dictionary, "galleryId");
        }
        public ReferenceSeason(Dictionary<string, object> dictionary) : base(dictionary)
        {
        }
    }
}
