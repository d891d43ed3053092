namespace CyreLor
{
    /// <summary>
    /// The aliases share values with earlier members, so a switch cannot list both names for one
    /// value.
    /// </summary>
    public enum SlotState
    {
        Disabled,
        Enabled,
        Normal,
        PlantOff,
        PlantOn,

        // Names DataSlotFarm.ToggleProperState sets, for the states ItemSlot draws:
        // an empty slot the gold pays for / does not; a planted slot where more plants are affordable / are not.
        AddPlant = Enabled,
        AddPlantOff = Disabled,
        PlantToMaxPossible = PlantOn,
        PlantToMaxImpossible = PlantOff
    }
}
