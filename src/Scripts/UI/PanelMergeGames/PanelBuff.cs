/*
 * Shows the current multiplier of one bonus setting as an "x" label and hides itself while the
 * bonus is 1 or less.
 */
using TMPro;
using UnityEngine;

namespace CyreLor.UI
{
    public class PanelBuff : UIBase
    {
        [SerializeField]
        private SettingName settingName = SettingName.Speed;

        [SerializeField]
        private TextMeshProUGUI value;

        private DataBonusSummary summary;

        /// <summary>
        /// Runs only in play mode. If no summary exists, the panel keeps its edited state and is
        /// never updated.
        /// </summary>
        void Start()
        {
            if (Application.isPlaying)
            {
                summary = Instance<ISummaryInfo>(StaticType.SummaryInfo).GetSummary(settingName);
                if (summary != null)
                {
                    summary.OnChanged += UpdateInfo;
                    UpdateInfo();
                }
            }
        }

        private void UpdateInfo()
        {
            // The handler stays subscribed while the object is hidden, so a later rise above 1
            // shows it again.
            gameObject.SetActive(summary.Bonus > 1f);
            this.value.text = "x" + summary.Bonus.Round(2);
        }
    }
}
