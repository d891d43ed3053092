/*
 * Short-lived notice window that shows a top text, a bottom text and an icon, then closes itself
 * after a delay. Parameters are read by type and position: the first two strings, the first bool,
 * Color and int, and the first two PlayerCrowd values as victim and killer. When a victim is
 * given, kill-feed captions, colors and icon visibility replace the passed values. A SetPage
 * message for one of its pages while it is on screen re-runs AfterShow, so the new notice replaces
 * the current one.
 */
using CyreLor.UI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace CyreLor.CROWD
{
    public class WindowInformer : Window
    {
        [SerializeField]
        Image informerIcon;
        [SerializeField]
        TextMeshProUGUI informerTopText;
        [SerializeField]
        TextMeshProUGUI informerBottomText;

        [SerializeField, Range(1, 10)]
        private int showTimeByDefault = 2;

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            string topText = parameters.Get<string>(0);
            string bottomText = parameters.Get<string>(1);
            bool isIconEnabled = parameters.Get<bool>(0);
            Color bottomColor = parameters.Get<Color>(0);
            int showTime = parameters.Get<int>(0);

            // Reset on every show, because only the kill branches set the top color.
            informerTopText.color = Color.white;
 
            PlayerCrowd victim = parameters.Get<PlayerCrowd>(0);
            PlayerCrowd killer = parameters.Get<PlayerCrowd>(1);

            if (victim != null)
            {
                // With a killer, the top reads "you kill" for the local player or the killer's
                // nick plus a caption, in the killer's color. The bottom names the victim, or
                // shows "you" in red when the local player died.
                if(killer != null)
                {
                    if (killer.Controller.IsMine)
                        topText = "caption_you_kill".Translate();
                    else
                        topText = killer.Nick + "caption_kill_to".Translate();
                        

                    informerTopText.color = killer.Color;

                    if (victim.Controller.IsMine)
                    {
                        bottomText = "caption_you".Translate();
                        bottomColor = Color.red;
                        isIconEnabled = true;
                    }
                    else
                    {
                        bottomText = victim.Nick;
                        bottomColor = victim.Color;
                        isIconEnabled = true;

                    }
                }
                else
                {
                    // Without a killer, a local victim sees only the red "killed" caption, with no
                    // icon and an empty bottom. Any other victim shows "you kill" and the victim's
                    // nick.
                    if(victim.Controller.IsMine)
                    {
                        topText = "caption_killed".Translate();
                        bottomText = "";
                        informerTopText.color = Color.red;
                        isIconEnabled = false;
                    }
                    else
                    {
                        topText = "caption_you_kill".Translate();
                        bottomText = victim.Nick;
                        bottomColor = victim.Color;
                        isIconEnabled = true;
                    }
                }
            }
          
            informerIcon.gameObject.SetActive(isIconEnabled);
            // Each text is hidden when empty; for example, the local-death case hides the bottom
            // line.
            informerTopText.gameObject.SetActive(!topText.IsNullOrEmpty());
            informerBottomText.gameObject.SetActive(!bottomText.IsNullOrEmpty());



            // Texts passed in the parameters also go through Translate here.
            informerTopText.text = topText.Translate();

            if (!bottomText.IsNullOrEmpty())
            {
                informerBottomText.text = bottomText.Translate();
                informerBottomText.color = bottomColor;
            }

            // A positive int parameter sets the delay before closing; otherwise showTimeByDefault
            // is used. For example, 5 closes after 5, while 0 falls back to the default of 2.
            Close(showTime > 0 ? showTime : showTimeByDefault);
        }

        #region Implementation of Subscriber
        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            // Only reacts while already on screen and only for pages this window belongs to.
            if (message == Message.SetPage && onScreen && pages.Contains(parameters.Get<Page>()))
            {
                AfterShow(parameters);
            }
        }
        #endregion
    }
}
