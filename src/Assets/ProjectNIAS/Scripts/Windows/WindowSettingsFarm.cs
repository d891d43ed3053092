/*
 * Settings window for the farm game. Its buttons send UI page requests or a restore-purchases
 * message. The rate button is shown only while the stored "bools.rateUs" flag is false, and it is
 * hidden at once when a Rate message arrives.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class WindowSettingsFarm : Window
    {
        #region Variables
        [SerializeField]
        private Button btnClose;
        [SerializeField]
        private Button btnLanguage, btnStat, btnPurchases, btnRate;
        #endregion
        #region Private methods
        protected override void Init()
        {
            base.Init();

            if (!Application.isPlaying)
            {
                return;
            }

            // The second page argument (Page.Settings) is passed along with the request for the
            // stats page.
            btnStat.onClick.AddListener(() => StaticType.UI.Reaction(Message.RequestPage, Page.Stat, Page.Settings));
            btnClose.onClick.AddListener(() => StaticType.UI.Reaction(Message.RequestPage, Page.Base));
            btnPurchases.onClick.AddListener(() => StaticType.UI.Reaction(Message.RestoreTransactions));
            btnLanguage.onClick.AddListener(() => StaticType.UI.Reaction(Message.RequestPage, Page.Instagram, Page.Settings));
        }

        protected override void AfterShow(params object[] parameters)
        {
            if (!Application.isPlaying)
            {
                return;
            }

            // Checked on every show so the stored flag decides visibility, not the last runtime
            // state.
            btnRate.gameObject.SetActive(!ExtensionsBase.GetData<DataBool>(ReferenceType.Bools, "bools.rateUs").Value);

            base.AfterShow(parameters);
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            // Called first so the inherited SetPage visibility handling still runs.
            base.Reaction(message, parameters);
            switch (message)
            {
                case Message.Rate:
                    btnRate.gameObject.SetActive(false);
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
