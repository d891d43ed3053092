/*
 * Confirmation window for leaving the application: pressing the apply button plays a scale tween
 * on it and then calls Application.Quit.
 */
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.CROWD
{
    public class WindowExitFlappyHero : Window
    {
        [SerializeField] private Button applyExit;
        [SerializeField] private Button cancelButton;



        /// <summary>
        /// OnExitClick is the tween's completion callback, so the application quits only after the
        /// button animation.
        /// </summary>
        private void OnTweenExitButton() => applyExit.transform.TweenScale(OnExitClick);

    
        private void OnExitClick()
        {
            Application.Quit();
        }

        protected override void Awake()
        {
            base.Awake();
            // The listener is added only when the button is assigned; cancelButton gets no
            // listener here.
            if (applyExit != null)
            {
                applyExit.onClick.AddListener(OnTweenExitButton);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            this.UpdateData();
        }

        private void UpdateData()
        {

        }
    }
}
