/*
 * Garden modes: adding plants, or collecting income.
 */
namespace CyreLor
{
    public enum GardenMode
    {
        AddPlants,
        Income
    }
}
