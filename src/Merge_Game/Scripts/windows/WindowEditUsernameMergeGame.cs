/*
 * Lets the player change the stored login name. AfterShow loads and caches the login DataString,
 * reads an optional return page, and puts the saved name into the input field. OnTextChanged
 * enables the continue button only for a new, non-empty name. ContinueButtonClick saves the name
 * and changes page. Each button click first plays a scale tween, and the real handler runs as its
 * completion callback. AfterShow must run before OnTextChanged or ContinueButtonClick, because
 * they read dataStringLogin.
 */
using System;
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor
{
	public class WindowEditUsernameMergeGame : Window
	{
		[SerializeField] private string dataStringLoginId = "strings.login";
		[SerializeField] private TMP_InputField inputField;

		[Space] [SerializeField] private Button exitButton;
		[SerializeField] private Button continueButton;

		[SerializeField] private TMP_FontAsset enabledButtonFont;
		[SerializeField] private TMP_FontAsset disabledButtonFont;
		[SerializeField] private TextMeshProUGUI buttonCaption;

		[SerializeField] private Page returnToPage;

		private Page forcedReturnPage;

		private DataString dataStringLogin;

		private void OnTweenExitButton()
		{
			if (exitButton != null)
			{
				exitButton.transform.TweenScale(OnExitButton);
			}
		}

		private void OnExitButton()
		{
			// Exit uses the page passed on show, else the serialized returnToPage. Unlike
			// continue, it has no Page.Career fallback.
			Event(Message.SetPage, forcedReturnPage != Page.None ? forcedReturnPage : returnToPage);
		}

		protected override void Awake()
		{
			base.Awake();
			if (continueButton != null)
				continueButton.onClick.AddListener(TweenContinueButton);
			if (exitButton != null)
				exitButton.onClick.AddListener(OnTweenExitButton);
		}
		
		public void ClearSpaces()
		{
			if (inputField != null)
			{
				// Trim(' ') strips only space characters at both ends, not tabs or newlines. For
				// example, "  Bob " becomes "Bob".
				inputField.text = inputField.text.Trim(' ');
			}
		}

		protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			if (dataStringLogin == null)
			{
				// The lookup is cached, so later shows reuse the same data object.
				dataStringLogin = GetData<DataString>(ReferenceType.Strings, dataStringLoginId);
			}
			// This is reassigned on every show, so a page from an earlier show does not carry
			// over.
			forcedReturnPage = parameters.Get<Page>(1);
			// The field starts equal to dataStringLogin.Value, which OnTextChanged treats as
			// unchanged.
			inputField.text = dataStringLogin.Value;
		}

		public void OnTextChanged(string arg0)
		{
			// If the saved name is "Ann", typing "Ann" or clearing the field disables continue
			// with disabledButtonFont. Typing "Bob" enables it with enabledButtonFont.
			if (inputField.text != dataStringLogin.Value 
			    && !inputField.text.IsNullOrEmpty())
			{
				continueButton.interactable = true;
				buttonCaption.font = enabledButtonFont;
			}
			else
			{
				continueButton.interactable = false;
				buttonCaption.font = disabledButtonFont;
			}
		}

		private void TweenContinueButton()
		{
			continueButton.transform.TweenScale(ContinueButtonClick);
		}

		private void ContinueButtonClick()
		{
			Debug.LogError("Changed name to " + inputField.text);
			dataStringLogin.Set(inputField.text);
			// The navigation priority is the forced page, then the serialized returnToPage, then
			// Page.Career.
			if(forcedReturnPage != Page.None)
				Event(Message.SetPage, forcedReturnPage);
			else if(returnToPage != Page.None)
				Event(Message.SetPage,returnToPage);
			else
				Event(Message.SetPage,Page.Career);
		}
		
	}
}
