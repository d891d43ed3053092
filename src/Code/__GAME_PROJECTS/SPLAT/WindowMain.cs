/*
 * Main splat menu. Init sets up the level label, the navigation buttons, the remove-ads button and
 * the cheat button, and every show refreshes the label and the remove-ads visibility. The
 * remove-ads button is shown only while the purchase count is zero.
 */
using CyreLor.ATTRIBUTES;
using CyreLor.UI.TRAFFIC;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.SPLAT
{
	public class WindowMain : Window
	{
		[SerializeField] TextMeshProUGUI textLevel;
		[SerializeField] Button btnChest;
		[SerializeField] Button btnCC;
		[SerializeField] Button btnScores;
		[SerializeField] Button btnSelect;
		[SerializeField] Button btnNoAdds;

		[ReferenceSelector(ReferenceType.Purchases)]
		[SerializeField] string dataPurchaseAdsId = "cyronor.rollandsplat.removeads";
		DataPurchase dataPurchaseAds;

		[SerializeField] ReferenceGetter dataCheat;
		[SerializeField] GameObject buttonCheat;


		protected override void Init()
		{
			// Outside play mode, Init returns before base setup or any data lookups.
			if (!Application.isPlaying)
			{
				return;
			}
			base.Init();

			// The purchase data is looked up lazily in both Init and AfterShow, whichever runs
			// first.
			if (dataPurchaseAds == null)
			{
				dataPurchaseAds = ReferenceType.Purchases.GetData<DataPurchase>(dataPurchaseAdsId);
			}

			btnNoAdds.gameObject.SetActive(dataPurchaseAds.Count == 0);
			textLevel.SetText("main_level".Translate() + " " + ReferenceType.Scenes.GetDatas<DataLevels>().CurrentLevelName);

			btnSelect.onClick.AddListener(() => { StaticType.UI.Reaction(Message.RequestPage, Page.Inventory); });
			btnChest.onClick.AddListener(() => { StaticType.UI.Reaction(Message.RequestPage, Page.Daily); });

			// Besides the NoAds page, the request carries Page.Base as a second parameter.
			btnNoAdds.onClick.AddListener(() => { StaticType.UI.Reaction(Message.RequestPage, Page.NoAds, Page.Base); });

			buttonCheat.gameObject.SetActive(dataCheat.GetData<DataBool>().Value);
		}

		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);

			if (dataPurchaseAds == null)
			{
				dataPurchaseAds = ReferenceType.Purchases.GetData<DataPurchase>(dataPurchaseAdsId);
			}

			btnNoAdds.gameObject.SetActive(dataPurchaseAds.Count == 0);

			textLevel.SetText("main_level".Translate() + " " + ReferenceType.Scenes.GetDatas<DataLevels>().CurrentLevelName);
		}
	}
}
