/*
 * Runs the rain cloud button: tapping it requests the cloud bonus page, and its labels show the
 * rain bonus multiplier and the time left. The labels are refreshed both on the bonus data's
 * change event and on a once-per-second timer, so the countdown advances even when nothing
 * changes. Reaction and AfterHide call ShowCloud and HideCloud for tutorial progress and garden
 * mode.
 */
using UnityEngine;
using UnityEngine.UI;
using CyreLor;
using CyreLor.UI.FARM;
using TMPro;

namespace CyreLor.UI
{
    public class WindowCloud : WindowFarm
    {
        [SerializeField] private Button btnCloud;
        [SerializeField] private TextMeshProUGUI cloudValue;
        [SerializeField] private TextMeshProUGUI cloudTime;
        [SerializeField] private Image cloudTimeIcon;
        private DataTimeBonus bonusRain;
        private bool bonusActiveRain;
        /// <summary>
        /// True past tutorial step 9; GardenModeChanged is acted on only then.
        /// </summary>
        private bool normalMode { get => Farm.Tutorial.Step > 9; }

        protected override void Init()
        {
            if (!Application.isPlaying) { return; }
            base.Init();
            btnCloud.onClick.AddListener(() => { ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.BonusCloud); });
            bonusRain = ExtensionsBase.GetData<DataTimeBonus>(ReferenceType.TimeBonuses, "timeBonuses.rain");
            bonusRain.OnChangedItem += UpdateCloudBonus;
            UpdateCloudBonus();
            // Called by method name every second after a 2 second delay, so renaming the method
            // stops it.
            InvokeRepeating("UpdateCloudBonus", 2, 1);
        }

        private void HideCloud()
        {
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
        }

        protected override void AfterHide(params object[] parameters)
        {
            base.AfterHide(parameters);
            HideCloud();
        }

        private void ShowCloud()
        {
        }

        private void UpdateCloudBonus()
        {
            // Active while time remains. The shown multiplier is the bonus plus one; for example,
            // an Earning bonus of 1 shows "2X".
            if (bonusRain.Left.current > 0)
            {
                bonusActiveRain = true;
                cloudValue.SetText(bonusRain.GetBonus(SettingName.Earning) + 1 + "X");
                cloudTimeIcon.gameObject.SetActive(true);
            }
            else
            {
                if (bonusActiveRain) { bonusActiveRain = false; bonusRain.Send(); } // the rain ran out: its listeners learn it
                bonusActiveRain = false;
                cloudTimeIcon.gameObject.SetActive(false);
            }
            // The time label is rewritten only while the rain is active. After the rain ends, the
            // label keeps its last text and the icon is hidden.
            if (bonusActiveRain)
            {
                cloudTime.SetText(bonusRain.Left.current < 0 ? "" : ExtensionMethods.GetTimeString((int)bonusRain.Left.current, 4, true, false, false, false, false, false));
            }
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            switch (message)
            {
                case Message.TutorialStepComplete:
                    // Any completed step while the tutorial is past step 8 calls ShowCloud.
                    if (Farm.Tutorial.Step > 8)
                    {
                        ShowCloud();
                    }
                    break;
                case Message.GardenModeChanged:
                    // Income mode shows the cloud and any other mode hides it, but only in normal
                    // mode.
                    bool showCloud = parameters.Get<GardenMode>(0) == GardenMode.Income;
                    if (this.normalMode && showCloud)
                    {
                        ShowCloud();
                    }
                    else if (this.normalMode)
                    {
                        HideCloud();
                    }
                    break;
            }
        }
    }
}
