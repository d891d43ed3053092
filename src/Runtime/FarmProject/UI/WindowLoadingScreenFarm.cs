/*
 * Drives the farm loading screen. Progress fills the bar and shows a translated caption with a
 * whole percentage, and SetStartPage records which page to open afterwards. At the end, a privacy
 * flag that exists and is false routes to the privacy page. Otherwise the base page opens, and any
 * other start page follows after a short coroutine delay.
 */
using CyreLor.COMMON;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.FARM
{
	public class WindowLoadingScreenFarm : CyreLor.COMMON.WindowLoadingScreen
	{
		[SerializeField]
		private Image progressBar;

		private string localized = "caption_loading";

		protected override void Init()
		{
			if (!Application.isPlaying)
			{
				return;
			}
			base.Init();
		}

		protected override void LoadingProgress(float progress)
		{
			progressBar.fillAmount = progress;
			// The (int) cast truncates, so a progress of 0.456 shows 45%.
			percentText.SetText(string.Concat(localized.Translate(), (int)(progress * 100f), "%"));
		}

		public override void Reaction(Message message, params object[] parameters)
		{
			base.Reaction(message, parameters);
			if (message == Message.SetStartPage)
			{
				startPage = parameters.Get<Page>(0);
			}
		}

		protected override void ToNext()
		{
			dataPrivacyPolicy = ExtensionsBase.GetData<DataBool>(ReferenceType.Bools, dataPrivacyBoolId);
			if (dataPrivacyPolicy != null && !dataPrivacyPolicy.Value)
			{
				Event(Message.RequestPage, Page.PrivacyPolicy);
				return;
			}
			Event(Message.RequestPage, Page.Base);
			if (startPage != Page.Base)
			{
				ExtensionsBase.Instance<ICoroutines>(StaticType.Coroutines).StartStaticCoroutine(this, NextPage());
			}
		}

		private IEnumerator NextPage()
		{
			yield return new WaitForSeconds(0.01f);
			Event(Message.RequestPage, startPage);
		}
	}
}
