/*
 * Rect-based UI slot exposing its DataPlant and two mode setters.
 */
using UnityEngine;

namespace CyreLor.UI
{
    public interface IItemSlot : IUIItemRect
    {
        DataPlant DataPlant { get; }
        void ChangeMode(GardenMode mode);
        void ChangePCMMode(PlantCountMode mode);
    }
}
