/*
 * Garage list item for one car. The first Initialize binds the car data, icon and click handler,
 * and every call refreshes the lock and current-car marks. Clicking a bought car reports it to the
 * UI service.
 */
using CyreLor.TRAFFIC;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.TRAFFIC
{
	/// <summary>
	/// Машина в гараже: иконка, замок (не куплена), отметка выбранной.
	/// </summary>
	public class ItemUnitTraffic : UIBase, IUIItem
	{
		[SerializeField] Image icon;
		[SerializeField] GameObject locked;
		[SerializeField] GameObject current;
		[SerializeField] Button button;

		public DataUnitTraffic DataUnit { get; private set; }

		public void Initialize(params object[] parameters)
		{
			// The binding happens once, so repeated Initialize calls do not add more click
			// listeners, and their parameters are ignored.
			if (DataUnit == null)
			{
				DataUnit = parameters.Get<DataUnitTraffic>(0);
				icon.sprite = ResourcesLoader.Load<Sprite>(DataUnit.Reference.Icon);
				button.onClick.AddListener(OnClick);
			}

			SetLocked(!DataUnit.Bought);
			current.SetActive(DataUnit.IsCurrent);
		}

		/// <summary>
		/// Показать машину закрытой (не купленной) или открытой.
		/// </summary>
		public void SetLocked(bool value)
		{
			locked.SetActive(value);
		}

		public void DestroySelf()
		{
			Destroy(gameObject);
		}

		private void OnClick()
		{
			// Clicks on a car that is not bought do nothing.
			if (DataUnit.Bought)
			{
				Reaction(StaticType.UI, Message.ItemClick, DataUnit);
			}
		}
	}
}
