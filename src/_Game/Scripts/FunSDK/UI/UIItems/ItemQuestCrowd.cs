/*
 * A UI row that shows one quest's translated name, its progress as "amount/goal" text and a
 * slider, and one reward item per grade. The first Initialize stores the DataQuest, and later
 * calls refresh from that same quest while ignoring their parameters. The first refresh draws the
 * grade items under rewardsRoot, and each later refresh re-initializes those items with no
 * arguments.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyreLor.ATTRIBUTES;


namespace CyreLor.UI.CROWD
{
    public class ItemQuestCrowd : UIBase, IUIItem
    {
        [SerializeField] private RectTransform rewardsRoot;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private TextMeshProUGUI condition;
        [SerializeField] private Slider progressSlider;

        private List<IUIItem> grades;
        private DataQuest dataQuest;

        public UIItemType ItemType => UIItemType.ItemQuest;

        public void DestroySelf() => Destroy(gameObject);


        public void Initialize(params object[] parameters)
        {
            if (dataQuest == null)
            {
                dataQuest = parameters.Get<DataQuest>(0);
            }
            UpdateInfo();
        }

        private void UpdateInfo()
        {
            text.text = dataQuest.Reference.Name.Translate();
            // A null CurrentGrade means no grade is left, so the row shows the completed label and
            // a full slider.
            if (dataQuest.CurrentGrade == null)
            {
                condition.text = "label_completed".Translate();
                progressSlider.value = 1;
            }
            else
            {
                // For example, 3 done toward a grade of 10 shows "3/10".
                condition.text = $"{dataQuest.Amount}/{dataQuest.CurrentGrade.Amount}";
                progressSlider.value = (float)(dataQuest.Amount / dataQuest.CurrentGrade.Amount);
            }

            if (grades == null)
            {
                // Passes dataQuest to each grade item so it can read the quest it belongs to.
                grades = this.DrawItems<IUIItem>(rewardsRoot, dataQuest.Reference.Grades, UIItemType.ItemRewardQuest, dataQuest);
            }
            else
            {
                foreach (IUIItem grade in grades)
                    grade.Initialize();
            }
        }

    }


}
