/*
 * Settings window that, on each show, writes the player id and the app version into their labels,
 * each prefixed by a translated label. A label is skipped when its text field is unassigned. The
 * id comes from string data looked up by dataUserIdRefId on first use and cached afterwards.
 */
using UnityEngine;
using TMPro;
using CyreLor.ATTRIBUTES;

namespace CyreLor.UI
{
    public class WindowSettingsRescue : Window
    {
        [SerializeField]
        [ReferenceSelector(ReferenceType.Strings)]
        private string dataUserIdRefId = "strings.playerId";

        [SerializeField] private TextMeshProUGUI userIdText;
        [SerializeField] private TextMeshProUGUI appVersionText;

        private DataString dataStringUserId;
        private DataString DataStringUserId
        {
            get
            {
                if(dataStringUserId == null)
                {
                    dataStringUserId = ExtensionsBase.GetData<DataString>(ReferenceType.Strings, dataUserIdRefId);
                }

                return dataStringUserId;
            }
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            ApdateData();
        }

        private void ApdateData()
        {
            if(userIdText != null)
            {
                userIdText.text = "c_id".Translate() + ": " + DataStringUserId.Value;
            }

            if(appVersionText != null)
            {
                // The version comes from the development info instance registered under
                // StaticType.DevelopmentInfo.
                appVersionText.text = "c_version".Translate() + ": " + ExtensionsBase.Instance<IDevelopmentInfo>(StaticType.DevelopmentInfo).Version;
            }
        }
    }
}
