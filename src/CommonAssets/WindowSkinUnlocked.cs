/*
 * Announces an unlocked skin from the DataObjectCrowd passed as parameter 0, showing its
 * translated name, its icon and a title.
 */
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.CROWD
{
    public class WindowSkinUnlocked : Window
	{
		[SerializeField] private Image skinIcon;
		[SerializeField] private TextMeshProUGUI skinName;
		[SerializeField] private TextMeshProUGUI title;   
		private DataObjectCrowd dataObject;
        protected override void AfterShow(params object[] parameters)
		{
			base.AfterShow(parameters);
			this.dataObject = parameters.Get<DataObjectCrowd>(0);
			if(this.dataObject != null)
			{
				if(title != null)
				{
					// The title key is the lower-cased reference type and object group joined by
					// an underscore, followed by "_unlocked", and the result is then translated.
					this.title.text = (this.dataObject.Reference.Type.ToString().ToLower() + "_" + this.dataObject.Reference.ObjectGroup.ToString().ToLower() + "_unlocked").Translate();
				}
				var skinSprite = this.ResourcesLoader.Load<Sprite>(this.dataObject.Reference.Icon);
				// The current icon is kept when the sprite fails to load.
				if (skinSprite != null)
				{
					skinIcon.sprite = skinSprite;
				}
				if (this.skinName != null)
				{
					this.skinName.text = this.dataObject.Reference.Name.Translate();
				}
			}
        }
    }
}
