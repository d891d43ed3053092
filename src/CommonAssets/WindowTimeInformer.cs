/*
 * Shows a short timed message. AfterShow reads a text, a colour and a time through Get, translates
 * and colours the label, and closes after that time, falling back to showTimeByDefault when the
 * time is not positive.
 */
using CyreLor.UI;
using TMPro;
using UnityEngine;

namespace CyreLor.CROWD
{
    public class WindowTimeInformer : Window
	{
		[SerializeField] private TextMeshProUGUI informerText;
		[SerializeField, Range(1, 10)] private int showTimeByDefault = 2;


        protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			var text = parameters.Get<string>(0);
			var color = parameters.Get<Color>(0);
			var showTime = parameters.Get<int>(0);
			if(informerText != null)
			{
				informerText.text = text.Translate();
			}
			informerText.color = color;
			this.Close(showTime > 0 ? showTime : showTimeByDefault);
		}
        
		public override void Reaction(Message message, params object[] parameters)
		{
			base.Reaction(message, parameters);
			// A SetPage for one of this window's pages while it is already visible reruns
			// AfterShow with the new parameters.
			if(message == Message.SetPage && onScreen && pages.Contains(parameters.Get<Page>(0)))
			{
				AfterShow(parameters);
			}
		}

	}
}
