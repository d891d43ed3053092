/*
 * Shows the gold on hand, the earnings per second and a VIP button. Start subscribes to four
 * sources. Bonus summaries and slot changes refresh the per-second text. A change in the gold
 * resource plays a scale pulse that rewrites the number when it ends. The VIP purchase hides the
 * button once it is owned. OnDestroy removes each of these subscriptions.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class PanelGold : UIBase
    {
        [SerializeField]
        private TextMeshProUGUI value;

        [SerializeField]
        private TextMeshProUGUI delta;

        [SerializeField]
        private Transform valueTransform;

        /// <summary>
        /// Bonus summaries whose changes should refresh the earnings text.
        /// </summary>
        [SerializeField]
        private SettingName[] settingNames = { SettingName.Speed, SettingName.Earning };

        private List<DataBonusSummary> summaries = new List<DataBonusSummary>();

        [SerializeField]
        private string dataVipId = "zalrarel.mergeship.purchases.vip";

        [SerializeField]
        private GameObject vipButton;

        private DataPurchase dataVip;

        private DataSlots dataSlots;

        private DataResource dataGold;

        private void Start()
        {
            // The summary service is optional; without it only slot changes refresh the earnings.
            if(Exists(StaticType.SummaryInfo))
            {
                foreach(var name in settingNames)
                {
                    var dataBonus = Instance<ISummaryInfo>(StaticType.SummaryInfo).GetSummary(name);
                    if(dataBonus!=null)
                    {
                        dataBonus.OnChanged += UpdateEarnings;
                        summaries.Add(dataBonus);
                    }
                }
            }

            dataSlots = GetDatas<DataSlots>(ReferenceType.Slots);
            if (dataSlots != null)
            {
                dataSlots.OnChangedCollection += UpdateEarnings;
                // Each source is read once right away, so its text is set before any change
                // arrives.
                UpdateEarnings();
            }

            dataGold = GetData<DataResource>(ReferenceType.Resources, "resources.gold");
            if (dataGold != null)
            {
                dataGold.OnChangedItem += OnUpdate;
                UpdateGold();
            }


            dataVip = GetData<DataPurchase>(ReferenceType.Purchases, dataVipId);
            if (dataVip != null)
            {
                dataVip.OnChangedItem += OnUpdateVIP;
                OnUpdateVIP();
            }


        }

        private void OnUpdateVIP()
        {
            if (vipButton != null)
            {
                // The button stays visible until at least one VIP purchase is counted.
                vipButton.gameObject.SetActive(dataVip.Count<=0);
            }
        }

        private void OnDestroy()
        {
            if (dataSlots != null)
            {
                dataSlots.OnChangedCollection -= UpdateEarnings;
                dataSlots = null;
            }

            if (dataGold != null)
            {
                dataGold.OnChangedItem -= OnUpdate;
                dataGold = null;
            }
            
            if(dataVip!=null)
            {
                dataVip.OnChangedItem -= OnUpdateVIP;
                dataVip = null;
            }

            foreach(var v in summaries)
            {
                v.OnChanged -= UpdateEarnings;
            }

            summaries.Clear();
            summaries = null;
        }

        /// <summary>
        /// Time.time of the last gold text refresh.
        /// </summary>
        float lastTimeUpdateGold;

        private void UpdateGold()
        {
            var dt = Time.time;
            // Time.time is fixed within a frame, so several notifications in one frame write the
            // text only once.
            if(dt == lastTimeUpdateGold)
            {
                return;
            }
            lastTimeUpdateGold = dt;
            value.text = dataGold.Value.ToFormatNumber();
        }

        private void OnUpdate()
        {
            // The number is rewritten by the tween's callback at the end of a 0.08 s pulse to
            // scale 1.14, not immediately.
            valueTransform.TweenScale(UpdateGold, 1.14f, 0.08f, TweenMode.PingPong);
        }

        /// <summary>
        /// Time.time of the last earnings refresh, with the same once-per-frame rule as the gold
        /// text.
        /// </summary>
        float lastTimeUpdateEarning;

        private void UpdateEarnings()
        {
            var dt = Time.time;
            if (dt == lastTimeUpdateEarning)
            {
                return;
            }
            lastTimeUpdateEarning = dt;

            if (delta != null)
            {
                // The text is the slots' per-second earning followed by the translated seconds
                // label.
                delta.text = $"{dataSlots.EarningInSecond.ToFormatNumber()}/{"label_sec".Translate()}";
            }

        }
    }
}
