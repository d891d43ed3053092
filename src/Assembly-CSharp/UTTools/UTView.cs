using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UTTools
{
	/// <summary>
	/// UI view that plays animation sets by UIAnimationEvent, frame by frame.
	/// </summary>
	public class UTView : MonoBehaviour
	{
		[SerializeField]
		private List<ViewAnimationSet> sets = new List<ViewAnimationSet>();

		/// <summary>
		/// Raised when a set finishes: the view and the set's event.
		/// </summary>
		public UnityEvent<UTView, UIAnimationEvent> OnAnimationCompleted = new UnityEvent<UTView, UIAnimationEvent>();

		public ViewAnimationSet GetSet(UIAnimationEvent e)
		{
			return sets.Find(set => set.animationEvent == e);
		}

		/// <summary>
		/// Starts the set of the event from its beginning; a set without length completes at once.
		/// </summary>
		public void PlayAnimation(UIAnimationEvent e)
		{
			ViewAnimationSet set = GetSet(e);
			if (set == null)
			{
				return;
			}
			set.time = 0f;
			set.looping = set.cyclic;
			set.isPlaying = true;
			set.Apply();
			if (set.Length <= 0f)
			{
				Complete(set);
			}
		}

		/// <summary>
		/// Cyclic sets stop repeating and end after the current pass.
		/// </summary>
		public void StopCyclicAnimations()
		{
			for (int i = 0; i < sets.Count; i++)
			{
				sets[i].looping = false;
			}
		}

		/// <summary>
		/// Playing sets jump to their end.
		/// </summary>
		public void CompleteAnimations()
		{
			for (int i = 0; i < sets.Count; i++)
			{
				if (sets[i].isPlaying)
				{
					sets[i].time = sets[i].Length;
					sets[i].Apply();
					Complete(sets[i]);
				}
			}
		}

		private void Update()
		{
			for (int i = 0; i < sets.Count; i++)
			{
				ViewAnimationSet set = sets[i];
				if (!set.isPlaying)
				{
					continue;
				}
				set.time += Time.deltaTime;
				if (set.time < set.Length)
				{
					set.Apply();
				}
				else if (set.looping)
				{
					set.time %= set.Length;
					set.Apply();
				}
				else
				{
					set.time = set.Length;
					set.Apply();
					Complete(set);
				}
			}
		}

		private void Complete(ViewAnimationSet set)
		{
			set.isPlaying = false;
			OnAnimationCompleted.Invoke(this, set.animationEvent);
		}
	}
}
