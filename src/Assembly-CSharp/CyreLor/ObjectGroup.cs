/*
 * Object groups: Kill, Permanent, Recruit, with Kill as zero.
 */
namespace CyreLor
{
    public enum ObjectGroup
    {
        Kill,
        Permanent,
        Recruit
    }
}
