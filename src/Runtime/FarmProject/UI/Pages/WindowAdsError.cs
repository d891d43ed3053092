/*
 * A window whose single action button, wired only in play mode, asks the UI to return to the base
 * page.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.FARM
{
	public class WindowAdsError : Window
	{
		[SerializeField]
		private Button btnAction;

		protected override void Init()
		{
			if (!Application.isPlaying)
			{
				return;
			}
			base.Init();
			btnAction.onClick.AddListener(delegate
			{
				ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Base);
			});
		}
	}
}
