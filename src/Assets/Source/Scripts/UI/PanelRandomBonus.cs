#region usings

using UnityEngine;

#endregion

namespace CyreLor.UI
{
	/// <summary>
	/// Выпускает летающий бонус (ItemRandomBonus) со случайным бонусом на свой путь: через delay секунд
	/// после того, как улетел предыдущий. Панель активна, пока открыта фича "features.randomBonuses" (FeatureChecker).
	/// </summary>
	public class PanelRandomBonus : UIBase
	{
		[SerializeField] private Way way;
		[SerializeField] private float delay = 60f;

		private ItemRandomBonus item;
		private float time;

		private void OnEnable()
		{
			time = Time.time;
		}

		private void Update()
		{
			if (item != null)
			{
				time = Time.time;
				return;
			}

			if (Time.time - time < delay)
			{
				return;
			}

			var bonuses = GetDatas<DataRandomBonuses>(ReferenceType.RandomBonuses).Items;
			item = Create<ItemRandomBonus>(UIItemType.ItemRandomBonus, transform, way, bonuses[Random.Range(0, bonuses.Count)]);
		}
	}
}
