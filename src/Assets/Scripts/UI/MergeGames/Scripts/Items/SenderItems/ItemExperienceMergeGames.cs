/*
 * Shows the player's rank: level or experience text, icon, progress bar and user name. Start
 * subscribes to the UI and rank-system channels, takes the current rank, looks up the user-name
 * string and listens for changes to it, then draws everything through UpdateInfo. A RankUp message
 * swaps in the new rank and redraws. A MergeUnit message plays a pooled effect at the merged unit
 * that flies to the slider. When the effect arrives, it goes back to the pool and only the bar is
 * refreshed. OnDestroy removes both subscriptions.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemExperienceMergeGames : UIBase, ISubscriber, IUIItem
    {
        
        [SerializeField] private Image icon;
        [SerializeField] private TextMeshProUGUI userLevelText;
        [SerializeField] private Slider slider;
        [SerializeField] private TextMeshProUGUI userName;
        [SerializeField] private TextMeshProUGUI expText;
        [SerializeField] private Image fillExpImage;
        
        private string iconPath = "UI/Textures/Units/ship001.png";
        private int id = -1;

        private IRank rank;
        [SerializeField] private string dataUserNameStringId = "strings.login";
        private DataString dataString;

        /// <summary>
        /// The same id is used to play the effect and to return it to the pool, so both calls refer
        /// to one pool.
        /// </summary>
        [SerializeField, ATTRIBUTES.EffectSelector] private int expEffectId = 10;

        #region ISubscriber

        public void Reaction(Message type, params object[] parameters)
        {
            switch (type)
            {
                case Message.RankUp:

                    // If the message carries no rank, the previous rank is kept, but the display
                    // is still redrawn.
                    var _rank = parameters.Get<IRank>();
                    if (_rank != null)
                    {
                        rank = _rank;
                    }
                    UpdateInfo();
                    break;

                case Message.MergeUnit:

                    PlayEffect(parameters.Get<Transform>());
                    break;

            }
        }

        void PlayEffect(Transform target)
        {
            // The effect moves from the merged unit's position to the slider over 1 second, and
            // the end callback runs once on arrival.
            var effect = ExtensionsBase.Instance<IEffects>(StaticType.Effects).Play(expEffectId, target.position, Quaternion.identity);
            effect.TweenPosition(() =>
            {
                OnEndEffect(effect);
            }, slider.transform.position, 1f, TweenMode.OneWay);
        }

        void OnEndEffect(Transform effect)
        {
            Debug.Log("OnEndEffect: " + effect.name);
            // The bar is updated only after the effect reaches it, so the visual gain lines up
            // with the flying particle.
            ExtensionsBase.Instance<IEffects>(StaticType.Effects).PutIntoPool(expEffectId,effect.GetComponent<ParticleSystem>());
            OnUpdateRank();
        }

        public string Description
        {
            get { return "[ItemExpierence]"; }
            set { }
        }

        #endregion //ISubscriber

        #region IUIItem

        public int ID
        {
            get;
            set;
        }

        public UIItemType ItemType
        {
            get { return UIItemType.ItemExperience; }
        }

        public void UpdateInfo()
        {
            // Nothing is drawn until Start or a RankUp message supplies a rank.
            if (rank == null) return;

            // Without expText, only the level number is shown in userLevelText; with it, the text
            // reads current over max, for example "40 / 100", and userLevelText is left untouched.
            if (expText == null)
            {
                if (userLevelText != null)
                {
                    userLevelText.text = rank.Level.ToString();
                }
            }
            else
            {
                expText.text = rank.Expa.current.ToString() + " / " + rank.Expa.Max;
            }

            if (icon != null)
            {
                var _icon = this.ResourcesLoader.Load<Sprite>(rank.Icon);
                if (_icon != null)
                {
                    icon.sprite = _icon;
                }
            }
            OnUpdateRank();
            UpdateUserName();
        }
        
        /// <summary>
        /// The same Percent value drives both the slider and the image fill. For example, 0.4 fills
        /// 40% of an Image whose fillAmount runs from 0 to 1.
        /// </summary>
        private void OnUpdateRank()
        {
            if (slider)
            {
                slider.value = rank.Expa.Percent;
            }

            if (fillExpImage)
            {
                fillExpImage.fillAmount = rank.Expa.Percent;
            }
        }

#endregion //IUIItem

        private void Start()
        {
            // This skips subscribing and data lookups when the component is not running in play
            // mode.
            if (!Application.isPlaying)
            {
                return;
            }
            ExtensionsBase.AddSubscriber(StaticType.UI, this);
            ExtensionsBase.AddSubscriber(StaticType.RankSystem, this);
            // The current rank is read right after subscribing, so a RankUp message can later
            // replace it.
            rank =  ExtensionsBase.Instance<IRankSystem>(StaticType.RankSystem).Current;

            if (dataString == null)
            {
                // The user-name string is looked up once by the serialized id; later Starts reuse
                // the cached reference.
                dataString = ExtensionsBase.GetData<DataString>( ReferenceType.Strings,dataUserNameStringId);
            }

            if (dataString != null)
            {
                // This keeps the displayed user name in step whenever the string data changes.
                dataString.OnChangedItem += UpdateUserName;
            }
            
            UpdateInfo();
        }

        
        void UpdateUserName()
        {
            if (dataString != null && userName != null)
            {
                userName.text = dataString.Value;
            }
        }

        private void OnDestroy()
        {
            ExtensionsBase.RemoveSubscriber(StaticType.UI, this);
            ExtensionsBase.RemoveSubscriber(StaticType.RankSystem, this);
            if (rank != null)
            {
                rank.OnUpdate -= OnUpdateRank;
            }

        }
        
        public void Move(int index)
        {
            
        }

        /// <summary>
        /// Names the game object from the string parameter, using "ItemExperience" when that lookup
        /// returns null, and sets its order among its siblings from the int parameter.
        /// </summary>
        public void Initialize(params object[] parameters)
        {
            name = parameters.Get<string>(0) ?? "ItemExperience";
            transform.SetSiblingIndex(parameters.Get<int>(0));
            
        }

        public void DestroySelf()
        {
            Destroy(gameObject);
        }
    }

}
