/*
 * List item for one splat level: shows its one-based order and a completion toggle, and on click
 * plays a scale tween, then makes that level current, starts the game and requests the base page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CyreLor.UI;
using TMPro;
using CyreLor.ATTRIBUTES;

namespace CyreLor.UI.SPLAT
{
	public class ItemLevelSplat : UIBase, IUIItem
	{
		[SerializeField] Button button;
		[SerializeField] TextMeshProUGUI text;
		[SerializeField] Toggle toggle;

		DataLevel dataLevelSplat;

		public UIItemType ItemType => UIItemType.ItemLevel;

		public void DestroySelf()
		{
			Destroy(gameObject);
		}

		public void Initialize(params object[] parameters)
		{
			// Binding and listener setup happen only on the first Initialize, so repeat calls just
			// refresh the toggle without adding duplicate click listeners.
			if (dataLevelSplat == null)
			{
				dataLevelSplat = parameters.Get<DataLevel>(0);
				button.onClick.AddListener(OnButtonClick);
				text.text = (dataLevelSplat.Reference.Order + 1).ToString();
			}

			toggle.isOn = dataLevelSplat.Completed;
		}

		private void OnButtonClick()
		{
			button.transform.TweenScale(AfterTween);
		}

		private void AfterTween()
		{
			ReferenceType.Scenes.GetDatas<DataLevels>().Current = dataLevelSplat.Reference.Order;
			FindObjectOfType<GameControllerSplat>().StartGame();
			UI.Reaction(Message.RequestPage, Page.Base);
		}
	}
}
