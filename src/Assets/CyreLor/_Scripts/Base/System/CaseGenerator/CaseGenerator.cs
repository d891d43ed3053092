namespace CyreLor
{
    /// <summary>
    /// Выдаёт кейс с юнитом первого уровня в свободный слот (UnitAction.Generated); нет свободного слота - ничего.
    /// </summary>
    public class CaseGenerator : StaticBehaviour, ICaseGenerator
    {
        public override StaticType StaticType => StaticType.CaseGenerator;

        public void Generate()
        {
            var slot = ReferenceType.Slots.GetDatas<DataSlots>().GetFree();
            if (slot != null)
                slot.SetUnit(ReferenceType.Units.GetDatas<DataUnitsMerge>().ItemsByLevel[1].ReferenceId, UnitAction.Generated);
        }
    }
}
