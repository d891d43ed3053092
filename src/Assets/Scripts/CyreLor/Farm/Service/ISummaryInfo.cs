namespace CyreLor
{
    /// <summary>
    /// Сводка бонусов по параметрам.
    /// </summary>
    public interface ISummaryInfo
    {
        /// <summary>
        /// One summary per SettingName, combining every bonus on that parameter.
        /// </summary>
        DataBonusSummary GetSummary(SettingName settingName);
    }
}
