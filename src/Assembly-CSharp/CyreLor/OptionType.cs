/*
 * Option kinds held in IOptionEntity.Type; None is the single member.
 */
namespace CyreLor
{
    public enum OptionType
    {
        None,
    }
}
