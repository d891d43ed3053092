/*
 * Static definition of a crowd effect, adding an effect id chosen in the inspector and a default
 * icon path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// ReferenceEffectCrowd
    /// </summary>
    [Serializable]
    public class ReferenceEffectCrowd : ReferenceObjectCrowd
    {
        /// <summary>
        /// Defaults to -1; set through the inspector.
        /// </summary>
        [SerializeField, CyreLor.ATTRIBUTES.EffectSelector]
        int effectId = -1;

        public int EffectId { get { return effectId; } }

        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);

            // Only fills an empty icon, so an icon from the data wins; an Id of "fire" gives
            // "UI/Icons/Effects/fire".
            if (Icon.IsNullOrEmpty())
            {
                Icon = "UI/Icons/Effects/" + Id;
            }
        }

        public override Dictionary<string, object> Serialize()
        {
            return base.Serialize();
        }


        public ReferenceEffectCrowd(Dictionary<string, object> dictionary)
                : base(dictionary)
        {
        }
    }
}
