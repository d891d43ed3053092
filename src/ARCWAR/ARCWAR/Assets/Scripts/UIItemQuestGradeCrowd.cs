/*
 * Shows one day of a quest reward track: the reward's colors, either its icon or a spawned price
 * view, a day label, and whether that day is already claimed. Initialize takes the quest data and
 * grade from the parameters and casts the grade's reward. It then derives everything from the
 * quest's current level compared with the grade level. Get marks the day claimed right away and
 * turns on the effect.
 */
using CyreLor;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemQuestGradeCrowd : UIBase, IUIItem
    {
        #region Serialize fields
        [SerializeField]
        private Image image;
        [SerializeField]
        private TextMeshProUGUI day;
        [SerializeField]
        private RectTransform rewardPlace;
        /// <summary>
        /// Reward resource types in this list use the full image and unit-type colors; every other
        /// type gets the first color set and a price view.
        /// </summary>
        [SerializeField]
        private List<ReferenceType> fullImageType = new List<ReferenceType>() { ReferenceType.Units, ReferenceType.Effects };
        [SerializeField]
        private Image back;
        [SerializeField]
        private Image gradient;
        [SerializeField]
        private ColorSet[] colors;
        [SerializeField]
        private Image imageLock;
        [SerializeField]
        private Image imageApply;
        [SerializeField]
        private Image imageDark;
        [SerializeField]
        private GameObject effect;
        #endregion

        ReferenceRewardUniversal reward;
        ReferenceQuestGrade grade;
        DataQuest dataQuest;
        #region Properties
        public int ID { get; set; }
        public UIItemType ItemType => UIItemType.ItemRewardQuest;
        #endregion

        Dictionary<string, ColorSet> colorSets;
        Dictionary<string, ColorSet> ColorSets
        {
            get
            {
                if (colorSets == null)
                {
                    colorSets = new Dictionary<string, ColorSet>();
                    foreach (ColorSet col in colors)
                    {
                        colorSets[col.Type] = col;
                    }
                }
                return colorSets;
            }
        }
        #region Public methods
        public void DestroySelf() => Destroy(gameObject);
        public void Initialize(params object[] parameters)
        {
            // Quest, grade and reward are captured only on the first call. Later calls reuse them
            // and just redraw against the quest's current level.
            if (dataQuest == null)
            {
                dataQuest = parameters.Get<DataQuest>(0);
            }

            if (grade == null)
            {
                grade = parameters.Get<ReferenceQuestGrade>(0);
            }

            if (reward == null)
            {
                reward = (ReferenceRewardUniversal)grade.Reward;
            }

            var currentLevel = dataQuest.Level;

            if (reward != null)
            {
                if (reward.ReferenceResource != null)
                {
                    if (back != null && gradient != null)
                    {
                        ColorSet info = null;
                        // For full-image types the resource is cast to ReferenceObjectCrowd to
                        // read its unit type. An unknown unit type falls back to the first color
                        // set.
                        if (!fullImageType.Contains(reward.ReferenceResource.Type))
                        {
                            info = colors[0];
                        }
                        else
                        {
                            if (!ColorSets.TryGetValue(((ReferenceObjectCrowd)reward.ReferenceResource).TypeUnit, out info))
                            {
                                if (colors.Length > 0)
                                {
                                    info = colors[0];
                                }
                            }
                        }
                        if (info != null)
                        {
                            if (back != null)
                            {
                                back.color = info.Back;
                            }
                            if (gradient != null)
                            {
                                gradient.color = info.Gradient;
                            }
                        }
                    }

                    if (fullImageType.Contains(reward.ReferenceResource.Type))
                    {
                        image.sprite = ResourcesLoader.Load<Sprite>(reward.Icon);
                    }
                    else
                    {
                        // Non-image rewards are shown by a price quest view created under
                        // rewardPlace.
                        UIItemType.ItemPriceQuestView.Create(rewardPlace, reward);
                    }

                    // The label shows grade level plus one, so grade level 0 reads as day 1.
                    day.text = string.Format("label_day".Translate(), grade.Level + 1);
                }
            }
            // A grade counts as claimed once the quest level has passed it. With quest level 3,
            // grades 0 to 2 show the apply mark and grades 3 and above stay dark.
            imageApply.gameObject.SetActive(currentLevel > grade.Level);
            imageDark.gameObject.SetActive(currentLevel <= grade.Level);
        }
        /// <summary>
        /// Turns on the claimed mark without hiding the dark overlay, so both can be visible until
        /// the next Initialize.
        /// </summary>
        public void Get()
        {
            if(effect != null)
            {
                effect.SetActive(true);
            }
           
            imageApply.gameObject.SetActive(true);
        }
        public void Move(int index) { }
        #endregion
    }
}
