/*
 * Holds one group of settings options, chosen by its OptionsGroupType, and relays between them and
 * the UI channel. Start makes the UI instance a subscriber of this group and subscribes the group
 * to the UI channel. In play mode it also raises InitOptions through the group's own Event. A
 * SettingsInit message fills entityDictionary with this group's entities, OptionSet pushes values
 * into the option items and OptionRefresh clears change flags. After initialization only the Game
 * group is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace CyreLor.UI
{
    public class SettingGroup : UIBase, ISettingGroup, ISender, ISubscriber
    {
        [SerializeField]
        private OptionsGroupType type = OptionsGroupType.Empty;

        [SerializeField]
        private GameObject itemContainer;

        /// <summary>
        /// Option entities of this group keyed by option type. SettingsInit fills it until
        /// itemsInited is set, and the first entity of each type wins.
        /// </summary>
        private Dictionary<OptionType, IOptionEntity> entityDictionary;

        /// <summary>
        /// Option UI items keyed by option type; OptionSet looks items up here and ClearOptions
        /// destroys them and empties it.
        /// </summary>
        private Dictionary<OptionType, IItemOption> itemsDictionary;

        /// <summary>
        /// Set by CreateOptionItems when itemContainer is assigned; once true, SettingsInit is
        /// ignored.
        /// </summary>
        private bool itemsInited;

        public OptionsGroupType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }
        public string Description
        {
            get { return "[SettingGroup] " + name; }
            // The setter discards the value, so Description cannot be changed through it.
            set { }
        }

        public bool IsEmpty
        {
            get { return false; }
        }

        private List<ISubscriber> subscribers = new List<ISubscriber>();
        public List<ISubscriber> Subscribers
        {
            get
            {
                if (subscribers == null)
                {
                    subscribers = new List<ISubscriber>();
                }
                return subscribers;
            }
        }

        public void AddSubscriber(ISubscriber subscriber)
        {
            if (subscribers.Contains(subscriber))
            {
                return;
            }

            subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(ISubscriber observer)
        {
            subscribers.Remove(observer);
        }

        /// <summary>
        /// Count is read on every pass, so a subscriber added during dispatch is also reached.
        /// </summary>
        public void Event(Message type, params object[] parameters)
        {
            for (int i = 0; i < subscribers.Count; i++)
            {
                subscribers[i].Reaction(type, parameters);
            }
        }

        public void Reaction(Message type, params object[] parameters)
        {
            switch(type)
            {
                case Message.SettingsInit:
                    if (!itemsInited)
                    {
                        List<IOptionEntity> entities = parameters.Get<List<IOptionEntity>>(0);

                        if (entityDictionary == null)
                        {
                            entityDictionary = new Dictionary<OptionType, IOptionEntity>();
                        }

                        if (entities != null)
                        {//init options entities
                            for (int i = 0; i < entities.Count; i++)
                            {
                                // Entities of other groups are skipped, as is a second entity
                                // whose option type is already present.
                                if (entities[i].GroupType == Type && !entityDictionary.ContainsKey(entities[i].Type))
                                {
                                    entityDictionary.Add(entities[i].Type, entities[i]);
                                }
                            }
                            CreateOptionItems();
                            // Only the Game group becomes visible here; the others stay hidden
                            // until Show is called.
                            Show(Type == OptionsGroupType.Game);
                        }
                    }
                    break;
                case Message.OptionSet:
                    OptionsGroupType option = parameters.Get<OptionsGroupType>(0);
                    // An Empty group type in the message applies the values to every group. Each
                    // entity whose type has an item here passes its current value to that item.
                    if (Type == option || option == OptionsGroupType.Empty)
                    {
                        var parametersSet = parameters.Get<Dictionary<OptionType, IOptionEntity>>(0);
                        IItemOption itemOption = null;
                        foreach (var optionValue in parametersSet.Values)
                        {
                            if (itemsDictionary.TryGetValue(optionValue.Type, out itemOption))
                            {
                                itemOption.SetOptionValue(optionValue.Value.current);
                            }
                        }
                        
                    }
                    break;
                
                case Message.OptionRefresh:
                    // Clears IsChanged on each entity of this group, whether or not it has an
                    // item.
                    foreach (var entity in entityDictionary.Values)
                    {
                        entity.IsChanged = false;
                    }
                    break;
                case Message.SetPage: 
                    if (parameters.Get<Page>(0) == Page.Settings)
                    {
                        // Opening the Settings page destroys the existing items and empties the
                        // dictionary before CreateOptionItems runs again.
                        ClearOptions();
                        CreateOptionItems();
                    }
                    break;
            }
        }

        private void ClearOptions()
        {
            if (itemsDictionary != null)
            {
                foreach (var item in itemsDictionary.Values)
                {
                    item.DestroySelf();
                }
                itemsDictionary.Clear();
            }
        }

        /// <summary>
        /// Acts only when itemContainer is assigned. It makes sure itemsDictionary exists, counts
        /// the entities that have no item yet and sets itemsInited.
        /// </summary>
        private void CreateOptionItems()
        {
            if (itemContainer != null)
            {
                int inited = 0;

                if (itemsDictionary == null)
                {
                    itemsDictionary = new Dictionary<OptionType, IItemOption>();
                }

                foreach (var entity in entityDictionary.Values)
                {
                    if (!itemsDictionary.ContainsKey(entity.Type))
                    {
                        inited++;
                    }
                }
                itemsInited = true;
            }
        }

        void Start()
        {
            AddSubscriber(ExtensionsBase.Instance(StaticType.UI));
            ExtensionsBase.AddSubscriber(StaticType.UI, this);

            if (!Application.isPlaying)
            {
                return;
            }

            Event(Message.InitOptions, true);
        }
        
        void OnDestroy()
        {
            ExtensionsBase.RemoveSubscriber(StaticType.UI, this);
        }

        public void Show(bool flag)
        {
            gameObject.SetActive(flag);
        }

        public void Click()
        {
            // Raises SettingsGroupClick with this group as the parameter, which reaches the UI
            // instance added in Start.
            Event(Message.SettingsGroupClick, this);
        }
    }
}
