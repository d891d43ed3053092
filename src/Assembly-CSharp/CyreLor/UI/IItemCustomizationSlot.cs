
/*
 * UI item contract that adds a single UpdateInfo call to IUIItem.
 */
namespace CyreLor.UI
{
    public interface
    IItemCustomizationSlot : IUIItem
    {
        void UpdateInfo();
    }
}
