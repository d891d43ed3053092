/*
 * A serializable tween for one widget property. Apply turns a time measured from the set's start
 * into progress k, runs from delay to delay plus duration, and interpolates from toward to. The
 * result is written to the property that type selects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UTTools
{
	/// <summary>
	/// One animation of a widget: value from → to over duration after delay.
	/// </summary>
	[Serializable]
	public class ViewAnimation
	{
		public WidgetAnimation type;
		public RectTransform target;
		public float from;
		public float to = 1f;
		public float delay;
		public float duration = 0.3f;

		/// <summary>
		/// Full text is captured on the first Typing apply, so later frames cut from the original
		/// string and not from an already shortened one; it is captured only once.
		/// </summary>
		private string text;

		public float End => delay + duration;

		/// <summary>
		/// Applies the state at time (seconds since the set started).
		/// </summary>
		public void Apply(float time)
		{
			// With delay 0.2 and duration 0.3, time 0.35 gives k 0.5; a zero duration jumps from 0
			// to 1 at the delay.
			float k = duration > 0f ? Mathf.Clamp01((time - delay) / duration) : (time >= delay ? 1f : 0f);
			float value = Mathf.Lerp(from, to, k);
			switch (type)
			{
				case WidgetAnimation.Alpha:
					// A CanvasGroup fades the widget and its children; without one, only the
					// Graphic's own colour alpha changes.
					CanvasGroup group = target.GetComponent<CanvasGroup>();
					if (group != null)
					{
						group.alpha = value;
					}
					else
					{
						Graphic graphic = target.GetComponent<Graphic>();
						Color color = graphic.color;
						color.a = value;
						graphic.color = color;
					}
					break;
				case WidgetAnimation.Scale:
					// Only x and y scale; z stays 1.
					target.localScale = new Vector3(value, value, 1f);
					break;
				case WidgetAnimation.Rotation:
					target.localEulerAngles = new Vector3(0f, 0f, value);
					break;
				case WidgetAnimation.Fill:
					target.GetComponent<Image>().fillAmount = value;
					break;
				case WidgetAnimation.Typing:
					Text typing = target.GetComponent<Text>();
					if (text == null)
					{
						text = typing.text;
					}
					// A 10-character text at value 0.46 shows round(4.6), which is 5 characters.
					typing.text = text.Substring(0, (int)Math.Round(text.Length * Mathf.Clamp01(value)));
					break;
				case WidgetAnimation.ValueIncrement:
					// Counts as a rounded integer: from 0 to 250 at k 0.5 shows "125".
					target.GetComponent<Text>().text = ((long)Math.Round(value)).ToString();
					break;
			}
		}
	}
}
