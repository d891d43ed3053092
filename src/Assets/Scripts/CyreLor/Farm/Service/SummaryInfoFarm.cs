/*
 * Serves the bonus summaries set up as serialized data, looked up by SettingName. DataPlants reads
 * the Weight, Earning and Accelerate bonuses from it.
 */
using System.Collections.Generic;

using UnityEngine;

namespace CyreLor
{
    public class SummaryInfoFarm : StaticBehaviour, ISummaryInfo
    {
        [SerializeField] DataBonusSummary[] summary;
        private Dictionary<SettingName, DataBonusSummary> dictionary;

        public override StaticType StaticType => StaticType.SummaryInfo;

        /// <summary>
        /// Built on first access, where each summary is initialized once and indexed by its
        /// SettingName. If two summaries share a name, the later one wins.
        /// </summary>
        private Dictionary<SettingName, DataBonusSummary> Dictionary
        {
            get
            {
                if (dictionary == null)
                {
                    dictionary = new Dictionary<SettingName, DataBonusSummary>();
                    foreach (DataBonusSummary item in summary)
                    {
                        item.Init();
                        dictionary[item.SettingName] = item;
                    }
                }
                return dictionary;
            }
        }

        /// <summary>
        /// An unknown name logs an error and returns null, so callers that read Bonus straight away
        /// need that setting to be configured.
        /// </summary>
        public DataBonusSummary GetSummary(SettingName settingName)
        {
            DataBonusSummary result = null;
            if (Dictionary.TryGetValue(settingName, out result) == false)
            {
                Debug.LogErrorFormat("Summary '{0}' was not found!", settingName);
            }
            return result;
        }
    }
}
