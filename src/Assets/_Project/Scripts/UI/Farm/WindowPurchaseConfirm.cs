/*
 * Confirms buying a shop item. AfterShow takes the item from parameter 0 and the page to return to
 * from parameter 1. Both buttons return to that page, and the action button first buys the item
 * with Payer.
 */
using CyreLor.FARM;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI.FARM
{
    public class WindowPurchaseConfirm : Window
    {
        [SerializeField] private Button btnClose, btnAction;
        IShopItemData data;
        Page backTo;
        protected override void Init()
        {
            if (!Application.isPlaying)
            {
                return;
            }
            base.Init();
            btnAction.onClick.AddListener(Action);
        }
        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            // Clears earlier listeners so that repeated shows do not stack close handlers.
            btnClose.onClick.RemoveAllListeners();
            backTo = parameters.Get<Page>(1);
            btnClose.onClick.AddListener(() => { ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, backTo); });

            data = parameters.Get<IShopItemData>(0);
        }

        void Action()
        {
            data.Buy(Payer, true);
            ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, backTo);
        }
    }
}
