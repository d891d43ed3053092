/*
 * Shows the seed bonus page. Each time the page is shown, it reads the Weight summary bonus and
 * fills two percentage texts, and its close button returns to the base page.
 */
namespace CyreLor.UI.FARM
{
	using UnityEngine;
	using UnityEngine.UI;
	using TMPro;

	public class WindowSeedsInfo : WindowFarm
	{
		[SerializeField] private Button btnClose = null;

		[SerializeField] private TextMeshProUGUI value1 = null;
		[SerializeField] private TextMeshProUGUI value2 = null;
		protected override void Init()
		{
			if (!Application.isPlaying) return;
			
			base.Init();
			btnClose.onClick.AddListener(() => StaticType.UI.Reaction(Message.RequestPage, Page.Base));
		}

		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			// The cast truncates the bonus, so 2.7 becomes 2. With 15 seeds, value2 then shows 2 ×
			// 15 = 30%.
			var value = (int) StaticType.SummaryInfo.Instance<ISummaryInfo>().GetSummary(SettingName.Weight).Bonus;
			value1.SetText(value + "%");
			value2.SetText((value * System.Math.Round(Farm.Seeds.Value)).ToFormatNumberFarm(3) + "%");
		}
    }
}
