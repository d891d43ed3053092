namespace CyreLor
{
    public enum SlotState
    {
        AddPlant,
        AddPlantOff,
        Disabled,
        Enabled,
        Normal,
        PlantOff,
        PlantOn,
        PlantToMaxImpossible,
        PlantToMaxPossible
    }
}
