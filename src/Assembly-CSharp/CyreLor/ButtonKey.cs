/*
 * Input buttons reported by the game; None (zero) means no button.
 */
namespace CyreLor
{
    public enum ButtonKey
    {
        None,
        Shot,
        Jump,
        Sit,
        Walk,
        Use,
        Tab,
        Inventory,
        LeftArrow,
        RightArrow
    }
}
