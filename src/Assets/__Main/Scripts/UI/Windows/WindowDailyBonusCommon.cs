/*
 * Daily bonus window. On its first show, it fetches the reward counter data, shows progress as
 * text and as a slider, and creates one ItemDailyBonusCrowd per reward; later shows reuse all of
 * this. Clicking the get button plays a scale tween. After the tween, the window marks the current
 * day's item, pays its reward, disables the button and closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace CyreLor.UI
{
    public class WindowDailyBonusCommon : Window
    {
        [SerializeField] private string dataRewardCounterId = "rewards.counter.daily";

        [SerializeField] private RectTransform root;
        [SerializeField] private Slider slider;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private Button buttonGet;

        private DataRewardCounter rewardCounter;

        private List<ItemDailyBonusCrowd> items;

        protected override void Awake()
        {
            base.Awake();
            if(buttonGet != null)
            {
                buttonGet.onClick.AddListener(OnGetClick);
            }
            
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            // Only the first show builds the view, because rewardCounter stays set afterwards.
            if (rewardCounter == null)
            {
                rewardCounter = ExtensionsBase.GetData<DataRewardCounter>(ReferenceType.RewardsCounter, dataRewardCounterId);


                if (text != null)
                {
                    text.text = rewardCounter.Counter + "/" + rewardCounter.Reference.Rewards.Items.Count;
                }

                if (slider != null)
                {
                    // With counter 3 and 7 rewards, the text reads "3/7" and the slider sits at
                    // about 0.43.
                    slider.value = ((float)rewardCounter.Counter) / ((float)rewardCounter.Reference.Rewards.Items.Count);
                }

                if (items == null)
                {
                    items = new List<ItemDailyBonusCrowd>();
                }

                foreach (var item in rewardCounter.Reference.Rewards.Items)
                {
                    items.Add(UIItemType.ItemDailyBonus.Create<ItemDailyBonusCrowd>(root, rewardCounter.Counter, item));
                }
            }
        }

        private void OnGetClick()
        {
            buttonGet.transform.TweenScale(AfterTween, TweenMode.PingPong, 1);
        }

        private void AfterTween()
        {
            // Items were added in the order of Rewards.Items, so the item at index Counter is the
            // one for the current counter.
            items[rewardCounter.Counter].Get();
            rewardCounter.Get().Pay(Payer);
            buttonGet.interactable = false;
            Close(0.2f);
        }
    }
}
