using System;
using System.Collections.Generic;

namespace UTTools
{
	/// <summary>
	/// Animations a view plays on an event; a cyclic set repeats until stopped.
	/// </summary>
	[Serializable]
	public class ViewAnimationSet
	{
		public UIAnimationEvent animationEvent;
		public bool cyclic;
		public List<ViewAnimation> animations = new List<ViewAnimation>();

		[NonSerialized]
		public bool isPlaying;

		[NonSerialized]
		public bool looping;

		[NonSerialized]
		public float time;

		public float Length
		{
			get
			{
				float length = 0f;
				for (int i = 0; i < animations.Count; i++)
				{
					length = Math.Max(length, animations[i].End);
				}
				return length;
			}
		}

		public void Apply()
		{
			for (int i = 0; i < animations.Count; i++)
			{
				animations[i].Apply(time);
			}
		}
	}
}
