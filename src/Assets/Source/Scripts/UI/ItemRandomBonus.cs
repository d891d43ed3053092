/*
 * Moves a clickable random-bonus icon back and forth along a chain of UI waypoints for the bonus's
 * show time, then flies it off screen and destroys it. Initialize shifts it up and to the left and
 * tweens it to the nearest waypoint. ended stays true until that tween's callback clears it, so
 * Update does nothing during the entry. Update steers toward the current waypoint, reverses and
 * mirrors at the ends, and starts the exit tween when the time runs out. A click requests the
 * bonus page, and any change event on the bonus destroys the icon.
 */
#region usings

using System;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace CyreLor.UI
{
	public class ItemRandomBonus : UIBase, IUIItem
	{
		[SerializeField] private Button button;
		/// <summary>
		/// Travel speed in anchored-position units per second.
		/// </summary>
		[SerializeField] private float speed = 200f;

		[SerializeField] [SoundMixerSelector(SoundMixer.UI)]
		private int soundButtonClick = 12;

		[SerializeField] [SoundMixerSelector(SoundMixer.UI)]
		private int soundRandomBonus;

		private Way way;
		/// <summary>
		/// Time.time at Initialize; ShowTime is measured from here, so the 3-second entry tween
		/// counts against it.
		/// </summary>
		private float time;
		/// <summary>
		/// +1 walks toward higher waypoint indices and -1 toward lower ones; the value is also
		/// written to localScale.x to mirror the icon.
		/// </summary>
		private int dir = 1;
		private Waypoint currentWaypoint;
		private DataRandomBonus randomBonus;
		/// <summary>
		/// Blocks Update during the entry and exit tweens.
		/// </summary>
		private bool ended;

		public int ID { get; set; }

		public UIItemType ItemType => UIItemType.ItemRandomBonus;

		public DraggableObjectType Type => DraggableObjectType.Unit;

		public void DestroySelf()
		{
			Destroy(gameObject);
		}

		public void Initialize(object[] parameters)
		{
			way = parameters.Get<Way>();
			currentWaypoint = way.Waypoints[0];
			currentWaypoint = way.GetNear(transform.position);
			randomBonus = parameters.Get<DataRandomBonus>();
			randomBonus.OnChangedItem += OnChangedItem;

			name = "ItemRandomBonus [" + randomBonus.Id + "]";

			rectTransform.anchoredPosition = ((RectTransform) currentWaypoint.transform).anchoredPosition;
			time = Time.time;

			button.onClick.AddListener(OnPointerClick);

			StaticType.Sounds.Instance<ISounds>().Play(soundRandomBonus);

			ended = true;
			// Shifts the start by Screen.height both left and up, and the tween then brings the
			// icon in to the waypoint.
			transform.localPosition = transform.localPosition + Vector3.left * Screen.height + Vector3.up * Screen.height;

			transform.TweenPosition(StartMovement, currentWaypoint.transform.localPosition, 3f);
		}

		private void StartMovement()
		{
			ended = false;
		}

		private void Update()
		{
			if (ended)
			{
				return;
			}

			RectTransform current = (RectTransform) currentWaypoint.transform;
			Vector2 direction = current.anchoredPosition - rectTransform.anchoredPosition;

			rectTransform.anchoredPosition += direction.normalized * Time.deltaTime * speed;

			// Within 5 units the waypoint counts as reached. The end checks run before advancing:
			// with 4 waypoints, reaching index 3 flips dir to -1, so the next index is 2.
			if (Vector2.Distance(rectTransform.anchoredPosition, current.anchoredPosition) < 5f)
			{
				if (dir == 1 && currentWaypoint.Index >= way.Waypoints.Length - 1)
				{
					dir = -1;
					Vector3 localScale = rectTransform.localScale;
					localScale.x = dir;
					rectTransform.localScale = localScale;
				}

				if (dir == -1 && currentWaypoint.Index == 0)
				{
					dir = 1;
					Vector3 localScale = rectTransform.localScale;
					localScale.x = dir;
					rectTransform.localScale = localScale;
				}

				currentWaypoint = way.Waypoints[currentWaypoint.Index + dir];
			}

			// Once elapsed seconds exceed ShowTime, the icon tweens off up and toward the side it
			// is facing, then DestroySelf runs; setting ended makes this fire once.
			if (Time.time - time > randomBonus.Reference.ShowTime)
			{
				transform.TweenPosition(DestroySelf, transform.localPosition + Vector3.right * dir * Screen.height + Vector3.up * Screen.height,
					3f);
				ended = true;
			}
		}

		/// <summary>
		/// Any change to the bonus removes the icon.
		/// </summary>
		private void OnChangedItem()
		{
			DestroySelf();
		}

		private void OnDestroy()
		{
			if (randomBonus != null)
			{
				randomBonus.OnChangedItem -= OnChangedItem;
			}
		}

		// On click
		public void OnPointerClick()
		{
			Debug.Log(name + " OnPointerClick! " + randomBonus.Id);
			StaticType.Sounds.Instance<ISounds>().Play(soundButtonClick);
			StaticType.UI.Reaction(Message.RequestPage, Page.RandomBonus, randomBonus);
		}

		// On mouse down
		public void OnPointerDown(int mouseButton)
		{
			Debug.Log(name + " on mouse click!");
		}

		// When mouse is released
		public void OnPointerUp(int mouseButton)
		{
			Debug.Log(name + " OnPointerUp!");
		}

		public void Move(int index)
		{
		}
	}

}
