/*
 * Window with an exit button and an optional cancel button, where each click plays a scale tween
 * on the button and acts only when the tween completes. If goToPage is Page.None, exit quits the
 * application. Otherwise exit sends messages to go to the hangar, set the game phase to Result and
 * request goToPage. Cancel hides the window and posts a SetPage event for cancelPage.
 */
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.CROWD
{

	public class WindowExit : Window
	{
		[SerializeField]
		Button exitButton;
		[SerializeField]
		Button cancelButton;
		[SerializeField]
		Page goToPage;
		[SerializeField]
		Page cancelPage;




		protected override void Awake()
		{
			base.Awake();

			exitButton.onClick.AddListener(ExitTween);

			// Without a cancel button, only the exit path is wired.
			if (cancelButton != null)
				cancelButton.onClick.AddListener(CancelTween);
		}

		void ExitTween()
		{
			if (goToPage == Page.None)
			{
				exitButton.gameObject.transform.TweenScale(OnExitGame);
			}
			else
			{
				exitButton.gameObject.transform.TweenScale(OnClickToPage);
			}
		}

		void CancelTween()
		{
			cancelButton.gameObject.transform.TweenScale(OnReturnGame);
		}

		void OnReturnGame()
		{
			Show(false);
			Event(Message.SetPage, cancelPage);
		}
        void OnClickToPage()
        {
            UI.Reaction(Message.ToHangar);
            UI.Reaction(Message.GamePhase, GamePhase.Result);
            UI.Reaction(Message.RequestPage, goToPage);
        }

        void OnExitGame()
		{
			Application.Quit();
		}

	}

}
