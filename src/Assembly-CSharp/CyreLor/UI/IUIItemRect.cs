/*
 * UI item that also exposes its RectTransform alongside Initialize and DestroySelf.
 */
using UnityEngine;

namespace CyreLor
{
    public interface IUIItemRect : IUIItem
    {
        RectTransform Rect { get; }
    }
}
