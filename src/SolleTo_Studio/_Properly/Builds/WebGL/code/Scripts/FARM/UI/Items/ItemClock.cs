/*
 * Holds a UI item whose RectTransform is looked up once and cached on first access, and whose
 * DestroySelf removes its game object; Init only runs the base UIBase setup.
 */
using UnityEngine;
using UnityEngine.UI;
using CyreLor;
using CyreLor.FARM;
using CyreLor.UI.FARM;
using TMPro;

namespace CyreLor.UI.FARM
{
    public class ItemClock : UIBase
    {
        private RectTransform rect;

        public RectTransform Rect
        {
            get
            {
                if(rect is null) { rect = GetComponent<RectTransform>(); }
                return rect;
            }
        }

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        protected override void Init()
        {
            base.Init();
        }
    }
}
