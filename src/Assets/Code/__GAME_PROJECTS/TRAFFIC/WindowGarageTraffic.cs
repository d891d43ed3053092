/*
 * Runs a garage window for traffic vehicle units: the player can pick the current unit or buy a
 * random unbought one. AfterShow fetches the unit collection, subscribes to its change event and
 * calls OnChangeUnit. OnChangeUnit rebuilds availableToBuy from the units not yet bought and
 * refreshes the bought count, buy controls, title and price. A buy with several candidates runs
 * RandomBuyAnimation, which chains four Move phases before buying a random pick. Both coroutines
 * and OnChangeUnit share availableToBuy, result and lastUnit.
 */
using CyreLor.TRAFFIC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.TRAFFIC
{
	public class WindowGarageTraffic : WindowCollection
	{
		[SerializeField, SoundMixerSelector] private int buySound = -1;

		[SerializeField] Button buttonSelect;

		[SerializeField] Button buttonBuy;

		[SerializeField] GameObject buyParent;
		[SerializeField] TMPro.TextMeshProUGUI title;
		[SerializeField] TMPro.TextMeshProUGUI price;

		[SerializeField] SoundEventBase rouletteSound;

		[SerializeField] ReferenceGetter dataVehiclesCount;

		DataUnitsTraffic dataUnits;
		DataUnitTraffic selectedUnit;

		/// <summary>
		/// Builds a new map from the inherited items keyed by their DataUnit on every access, so
		/// RandomBuyAnimation reads it once and reuses it; an item with a duplicate DataUnit
		/// replaces the earlier one.
		/// </summary>
		private Dictionary<DataUnitTraffic, ItemUnitTraffic> Items
		{
			get
			{
				Dictionary<DataUnitTraffic, ItemUnitTraffic> dictionary = new Dictionary<DataUnitTraffic, ItemUnitTraffic>();

				foreach (ItemUnitTraffic item in items)
				{
					dictionary[item.DataUnit] = item;
				}

				return dictionary;
			}
		}

		public override void Reaction(Message message, params object[] parameters)
		{
			base.Reaction(message, parameters);

			switch (message)
			{
				case Message.ItemClick:
					selectedUnit = parameters.Get<DataUnitTraffic>(0);

					// With no select button, an item click makes that unit current at once;
					// otherwise the click only previews it until the button is pressed.
					if (buttonSelect == null)
					{
						OnSelectClick();
					}
					else
					{
						OnChangeUnit();
					}
					break;
			}
		}

		protected override void Start()
		{
			base.Start();

			if (buttonSelect != null)
			{
				buttonSelect.onClick.AddListener(OnSelectClick);
			}
			buttonBuy.onClick.AddListener(OnBuyClick);
		}

		private void OnSelectClick()
		{
			dataUnits.Current = selectedUnit;
			OnChangeUnit();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (dataUnits != null)
			{
				dataUnits.OnChangedCollection -= OnChangeUnits;
			}
		}

		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			// Unsubscribes from the previous collection first so repeated shows do not stack
			// handlers.
			if (dataUnits != null)
			{
				dataUnits.OnChangedCollection -= OnChangeUnits;
			}
			dataUnits = referenceType.GetDatas<DataUnitsTraffic>();
			dataUnits.OnChangedCollection += OnChangeUnits;

			selectedUnit = dataUnits.Current;

			OnChangeUnit();
		}

		private void OnChangeUnits()
		{
			if (dataUnits.Current == null)
			{
				return;
			}

			selectedUnit = dataUnits.Current;

			title.text = selectedUnit.Reference.Name.Translate();
		}

		private void OnBuyClick()
		{
			// A single candidate is bought directly, with no roulette.
			if (availableToBuy.Count == 1)
			{
				Buy(availableToBuy[0]);
				return;
			}
			if (coroutine != null)
			{
				StopCoroutine(coroutine);
				// Stopping Move mid-step can leave the highlighted item unlocked, so it is locked
				// again.
				if (moveCoroutine != null)
				{
					StopCoroutine(moveCoroutine);
					Items[result].SetLocked(true);
				}
			}

			coroutine = StartCoroutine(RandomBuyAnimation());
		}

		Coroutine coroutine;
		Coroutine moveCoroutine;

		/// <summary>
		/// Each step highlights a random candidate for the given time. The last pick is removed so
		/// it cannot repeat next step, and is added back after that step picks. For example, with
		/// A, B and C, picking B leaves A and C for the next step, which then re-adds B.
		/// </summary>
		private IEnumerator Move(float time, int count, Dictionary<DataUnitTraffic, ItemUnitTraffic> items)
		{
			Debug.LogError("Available: " + availableToBuy.Count);
			if (availableToBuy.Count <= 1)
			{
				yield break;
			}
			while (count > 0)
			{
				result = availableToBuy.RandomElement();

				if (lastUnit != null)
				{
					availableToBuy.Add(lastUnit);
				}

				items[result].SetLocked(false);

				yield return new WaitForSeconds(time);

				items[result].SetLocked(true);

				count--;

				if (rouletteSound != null)
				{
					rouletteSound.Play();
				}

				lastUnit = result;

				availableToBuy.Remove(lastUnit);
			}
			// Restores the final pick so the list is whole again after the phase.
			availableToBuy.Add(lastUnit);
		}

		DataUnitTraffic lastUnit;
		DataUnitTraffic result;

		/// <summary>
		/// Phases slow from 0.05 to 0.2 seconds per step. Random.Range excludes its upper int
		/// bound, so the first phase runs 8 to 10 steps.
		/// </summary>
		private IEnumerator RandomBuyAnimation()
		{
			Dictionary<DataUnitTraffic, ItemUnitTraffic> items = Items;

			lastUnit = null;
			yield return moveCoroutine = StartCoroutine(Move(0.05f, Random.Range(8, 11), items));
			// Cleared between phases so Move never re-adds a unit already restored.
			lastUnit = null;
			yield return moveCoroutine = StartCoroutine(Move(0.1f, Random.Range(5, 9), items));
			lastUnit = null;
			yield return moveCoroutine = StartCoroutine(Move(0.15f, Random.Range(3, 6), items));
			lastUnit = null;
			yield return moveCoroutine = StartCoroutine(Move(0.2f, 3, items));
			moveCoroutine = null;
			lastUnit = null;

			result = availableToBuy.RandomElement();

			Buy(result);

			coroutine = null;
		}

		/// <summary>
		/// Charges the collection's shared price rather than a per-unit price; a failed purchase
		/// changes nothing.
		/// </summary>
		private void Buy(DataUnitTraffic result)
		{
			if (result.Buy(dataUnits.Reference.Price, Payer))
			{
				dataUnits.Current = result;
				OnChangeUnit();

				Sounds.Play(buySound);

				Analytics.SendEvent("buy_vehicle", new Dictionary<string, object>()
				{
					{ "id", result.ReferenceId },
					{ "price", result.Reference.Price.GetAmount(Payer)}
				});
			}
		}

		List<DataUnitTraffic> availableToBuy = new List<DataUnitTraffic>();

		private void OnChangeUnit()
		{
			UpdateAll();

			availableToBuy.Clear();

			int count = 0;
			foreach (DataUnitTraffic dataUnit in dataUnits.Items)
			{
				if (!dataUnit.Bought)
				{
					availableToBuy.Add(dataUnit);
				}
				else
				{
					count++;
				}
			}

			dataVehiclesCount.GetData<DataLong>().Set(count);

			// Hides the buy section once every unit is bought; the button also requires the payer
			// to afford the price.
			buyParent.SetActive(availableToBuy.Count > 0);

			buttonBuy.interactable = availableToBuy.Count > 0 && dataUnits.Reference.Price.Check(Payer);

			title.text = selectedUnit.Reference.Name.Translate();
			price.text = dataUnits.Reference.Price.GetAmountString(Payer);
		}
	}
}
