/*
 * UI entry that shows one DataCube's name and icon, with an optional toggle that writes its used
 * flag back and an optional number label. Initialize takes the DataCube, ToggleGroup and number
 * from its parameters. UpdateInfo reruns on each OnChangedItem until OnDestroy unsubscribes.
 */
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.CUBES
{
    public class ItemCube : UIBase, IUIItem
    {
        [SerializeField]
        private TextMeshProUGUI title;
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Toggle toggle;
        [SerializeField]
        private TextMeshProUGUI number;
        DataCube dataCube;
        public int ID {get;set;}

        public UIItemType ItemType => UIItemType.ItemCube;

        public void DestroySelf()
        {
            Destroy(this.gameObject);
        }

        /// <summary>
        /// Without a DataCube nothing is wired. isOn is set before the listener is added, so the
        /// initial value does not call SetUse.
        /// </summary>
        public void Initialize(params object[] parameters)
        {
            dataCube = parameters.Get<DataCube>();
            if (dataCube != null)
            {
                if (toggle != null)
                {
                    toggle.isOn = dataCube.Used;
                    toggle.onValueChanged.AddListener(OnToogle);
                    toggle.group = parameters.Get<ToggleGroup>();
                }
                if (number!=null)
                    number.text = parameters.Get<int>().ToString();
                UpdateInfo();
                dataCube.OnChangedItem += UpdateInfo;
            }
                
        }
        
        void UpdateInfo()
        {
            if(title!=null)
                title.text = dataCube.Reference.Name.Translate();
            if (icon != null)
                icon.sprite = ResourcesLoader.Load<Sprite>(dataCube.Reference.Icon) ?? icon.sprite;
        }

        
        void OnToogle(bool value)
        {
            dataCube.SetUse(value);
        }

        private void OnDestroy()
        {
            if (dataCube != null)
                dataCube.OnChangedItem -= UpdateInfo;
        }

        public void Move(int index)
        {
            
        }
    }
}
