/*
 * Gift object placed in the scene. Init must run before Get, because Get uses the stored data.
 * Init names the object and picks its look: either the unit's mesh, material and podium label, or,
 * with no mesh filter assigned, one random variant. Get hides the gift. For the local player it
 * also adds one to the count, opens the congratulation page and adds to the statuette stat. It
 * plays an effect when one is set.
 */
using UnityEngine;

namespace CyreLor
{
    public class UnitGift : MonoBehaviour
    {
        [SerializeField, CyreLor.ATTRIBUTES.EffectSelector] private int getEffect = -1;
        [SerializeField] private GameObject[] variants;
        [SerializeField] private MeshFilter filter;
        [SerializeField] private MeshRenderer renderer;

        private DataLong dataLong;
        private DataUnitCrowd dataUnit;

        public void Init(DataUnitGift dataUnitGift)
        {
            dataLong = dataUnitGift.DataLong;
            dataUnit = dataUnitGift.DataUnit;

            name = "gift[" + dataLong.ReferenceId + "]";

            // Without a filter, the variants array must hold at least one object for
            // RandomElement.
            if (filter != null)
            {
                filter.mesh = dataUnit.Reference.MeshNA;
                renderer.material = dataUnit.Reference.Material;

                string text = dataUnit.Reference.TypeUnit;

                // For example, TypeUnit "gold" looks for the child "Podium/gold"; an empty type
                // falls back to "Podium/label_usual".
                if(text.IsNullOrEmpty())
                {
                    text = "Podium/label_usual";
                }
                else
                {
                    text = "Podium/" + text;
                }

                var obj = transform.Find(text);

                // A missing label child is skipped without error.
                if(obj != null)
                {
                    obj.gameObject.SetActive(true);
                }
            }
            else
            {
                variants.RandomElement().SetActive(true);
            }
        }

        public void Get(bool isMine, PlayerCrowd player)
        {
            gameObject.SetActive(false);
            
            if (isMine)
            {
                dataLong.Increment(1);
                StaticType.UI.Reaction(Message.RequestPage, Page.Congratulation, dataLong.GetText(), Color.white);
                player.IncrementStat("statuette", 1);
            }

            // -1 means no effect is set.
            if (getEffect != -1)
            {
                StaticType.Effects.Instance<IEffects>().Play(getEffect, transform.position, Quaternion.identity);
            }
        }
    }
}
