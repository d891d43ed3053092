/*
 * One day cell in the daily bonus strip. Initialize takes the current counter and a reward, and
 * colors the background from a ColorSet chosen by the reward's unit type. It then shows either a
 * price view or a unit icon. It sets the claimed, locked and dark marks by comparing the counter
 * with the reward's Order. Get plays the claim effect and shows the claimed mark.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemDailyBonusCrowd : UIBase, IUIItem
    {
        [SerializeField] private Image image;
        [SerializeField] private TextMeshProUGUI day;
        [SerializeField] private RectTransform rewardPlace;
        [SerializeField] private Image back;
        [SerializeField] private Image gradient;

        [SerializeField] private ColorSet[] colors; 

        [SerializeField] private Image imageLock;
        [SerializeField] private Image imageApply;

        [SerializeField] private Image imageDark;

        [SerializeField] private GameObject effect;

        public int ID { get; set; }
        public UIItemType ItemType => UIItemType.ItemDailyBonus;

        private Dictionary<string, ColorSet> colorSets;

        /// <summary>
        /// The dictionary is built once, on first read, and keyed by Type; when two entries share a
        /// Type, the later one wins.
        /// </summary>
        private Dictionary<string, ColorSet> ColorSets
        {
            get
            {
                if(colorSets == null)
                {
                    colorSets = new Dictionary<string, ColorSet>();
                    foreach (var item in colors)
                    {
                        colorSets[item.Type] = item;
                    }
                }

                return colorSets;
            }
        }

        

        ReferenceRewardUniversal reward;

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        public void Initialize(params object[] parameters)
        {
            int currentCounter = parameters.Get<int>(0);
            reward = parameters.Get<ReferenceRewardUniversal>(0);

            if(back != null && gradient != null)
            {
                ColorSet cs = null;
                // Rewards that are not units always use the first color set, so colors needs at
                // least one entry. Unit rewards look up their TypeUnit and fall back to the first
                // set when no entry matches.
                if(reward.ReferenceResource.Type != ReferenceType.Units)
                {
                    cs = colors[0];
                }
                else
                {
                    if (!ColorSets.TryGetValue(((ReferenceUnitCrowd)reward.ReferenceResource).TypeUnit, out cs))
                    {
                        if (colors.Length > 0)
                        {
                            cs = colors[0];
                        }
                    }
                }

                if(cs != null)
                {
                    if(back != null)
                    {
                        back.color = cs.Back;
                    }

                    if(gradient != null)
                    {
                        gradient.color = cs.Gradient;
                    }
                }
            }

            
            if(reward.ReferenceResource.Type != ReferenceType.Units)
            {
                UIItemType.ItemPriceView.Create(rewardPlace, reward);
            }
            else
            {
                image.sprite = ResourcesLoader.Load<Sprite>(reward.Icon);
            }

            // With counter 2, Orders 0 and 1 show as claimed. Order 2 shows neither mark, since it
            // is the day to claim now. Orders 3 and above are locked and darkened.
            imageApply.gameObject.SetActive(currentCounter > reward.Order);      
            imageLock.gameObject.SetActive(currentCounter < reward.Order);
            imageDark.gameObject.SetActive(currentCounter < reward.Order);
            // Order counts from zero, so Order 0 is labelled as day 1.
            day.text = "label_day".Translate().StringFormat(reward.Order + 1);
        }

        public void Get()
        {
            if(effect != null)
            {
                effect.SetActive(true);
            }

            imageApply.gameObject.SetActive(true);
        }

        public void Move(int index)
        {

        }
    }
}
