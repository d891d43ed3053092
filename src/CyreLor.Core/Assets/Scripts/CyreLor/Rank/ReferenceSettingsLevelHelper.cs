namespace CyreLor
{
    /// <summary>
    /// Настройки по уровню игрока: текущий ранг и юнит для быстрой покупки.
    /// </summary>
    public class ReferenceSettingsLevelHelper
    {
        public IRank CurrentSettings => StaticType.RankSystem.Instance<IRankSystem>().Current;

        /// <summary>
        /// Юнит старшего уровня из тех, что уже можно купить.
        /// </summary>
        public string CurrentFastBuyUnitId
        {
            get
            {
                var payer = StaticType.ProfileCommon.Instance<IPayer>();
                string id = "";
                long level = 0;
                foreach (DataUnitMerge unit in ReferenceType.Units.GetDatas<DataUnitsMerge>().Items)
                {
                    if (unit.Reference.Level > level && unit.Reference.Requrement.Check(payer))
                    {
                        level = unit.Reference.Level;
                        id = unit.ReferenceId;
                    }
                }
                return id;
            }
        }
    }
}
