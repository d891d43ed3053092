/*
 * Settings groups held in IOptionEntity.GroupType: Empty (zero) or Game.
 */
namespace CyreLor
{
    public enum OptionsGroupType
    {
        Empty,
        Game
    }
}
