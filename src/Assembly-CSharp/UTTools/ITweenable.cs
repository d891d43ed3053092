/*
 * Read-only view of a UI element's Unity components, with IsText and IsGraphic flags and a name.
 */
using UnityEngine;

namespace UTTools
{
	using UnityEngine.UI;

	public interface ITweenable
	{
		Image Image { get; }
		Text Text { get; }
		Graphic Graphic { get; }
		RectTransform Rect { get; }
		CanvasGroup Group { get; }
		bool IsText { get; }
		bool IsGraphic { get; }
		string Name { get; }
	}
}
