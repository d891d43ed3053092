/*
 * One row of a place-reward table: it shows the place, or a range of places, in the reference's
 * color, and the reward amount as formatted for the Payer.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemRewardPlace : UIBase, IUIItem
    {
        public int ID { get; set; }
        public UIItemType ItemType => UIItemType.ItemRewardPlace;

        [SerializeField] private TextMeshProUGUI place;
        [SerializeField] private TextMeshProUGUI reward;

        private ReferenceRewardPlace referenceReward;

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        public void Initialize(params object[] parameters)
        {
            referenceReward = parameters.Get<ReferenceRewardPlace>(0);

            // A single number is shown when MaxPlace is 0 or equals Place, and a range otherwise:
            // Place 4 with MaxPlace 10 gives "4-10".
            place.text = referenceReward.MaxPlace == 0 || referenceReward.MaxPlace == referenceReward.Place ? referenceReward.Place.ToString() : referenceReward.Place + "-" + referenceReward.MaxPlace;
            
            place.color = referenceReward.Color;
            reward.text = referenceReward.GetAmountString(Payer);
        }

        public void Move(int index)
        {

        }
    }
}
