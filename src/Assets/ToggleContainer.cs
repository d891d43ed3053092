/*
 * Treats a set of UI toggles as one saved choice. ReInit collects the toggles if none are assigned
 * and puts them in this object's ToggleGroup. It also gives each ToggleReactor this container and
 * its index, then Load restores the saved index. When a toggle reports itself on, Select records
 * its index and saves it under saveKey. It then raises the configured message with that index to
 * subscribers, among them the UI instance added in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace CyreLor.UI
{
    public class ToggleContainer : UIBase, ISender, ISubscriber
    {
        /// <summary>
        /// Messages from the UI channel are accepted but ignored.
        /// </summary>
        public virtual void Reaction(Message type, params object[] parameters)
        {
            
        }

        public string Description
        {
            get { return "[ToggleContainer] " + name; }
            set { name = value; }
        }

        private List<ISubscriber> subscribers = new List<ISubscriber>();
        public List<ISubscriber> Subscribers
        {
            get
            {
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

        public void RemoveSubscriber(ISubscriber subscriber)
        {
            subscribers.Remove(subscriber);
        }

        public void Event(Message type, params object[] parameters)
        {
            for (int i = 0; i < subscribers.Count; i++)
            {
                subscribers[i].Reaction(type, parameters);
            }
        }

        private IEnumerator LoadRoutine()
        {
            yield return new WaitForEndOfFrame();
            Load();
        }

        [SerializeField]
        private UnityEngine.UI.Toggle[] toggles;

        [SerializeField]
        private bool saveToPrefs = true;

        [SerializeField]
        protected SaveKey saveKey;

        [SerializeField]
        protected Message message = Message.None;

        /// <summary>
        /// Index of the selected toggle, kept within the toggles array by Load.
        /// </summary>
        protected int current;

        /// <summary>
        /// Saved integer for saveKey, created by Load or Save on first use.
        /// </summary>
        protected SaveParameter parameter;

        void Start()
        {
            if (!Application.isPlaying)
            {
                return;
            }

            ExtensionsBase.AddSubscriber(StaticType.UI, this);
            AddSubscriber(ExtensionsBase.Instance(StaticType.UI));
            ExtensionsBase.AddSubscriber(StaticType.UI, this);
            AddSubscriber(ExtensionsBase.Instance(StaticType.UI));
            ReInit();
        }

        public void ReInit()
        {
            if (toggles == null || toggles.Length == 0)
            {
                toggles = GetComponentsInChildren<UnityEngine.UI.Toggle>();
            }
            for (int i = 0; i < toggles.Length; i++)
            {
                toggles[i].group = GetComponent<UnityEngine.UI.ToggleGroup>();

                // Each toggle needs a ToggleReactor component, or this line throws.
                toggles[i].GetComponent<ToggleReactor>().Container = this;
                toggles[i].GetComponent<ToggleReactor>().Index = i;
            }

            Load();
        }
        
        protected virtual void OnDestroy()
        {
            ExtensionsBase.RemoveSubscriber(StaticType.UI, this);
        }

        public void Select(int index)
        {
            if (toggles.Length == 0)
            {
                ColoredDebug.Log(name + " [set toggles to array]", this, "red");
            }
            else
            {
                // Indexes past the end are clamped to the last toggle, so with 3 toggles, 5
                // becomes 2.
                if (index > toggles.Length - 1)
                {
                    index = toggles.Length - 1;
                }

                // current changes only if that toggle is actually on; otherwise the previous
                // choice is saved and announced again.
                if (toggles[index].isOn)
                {
                    current = index;
                }
                Save();
                SelectToggle(current);
            }
        }

        protected virtual void Load()
        {
            if (toggles.Length == 0)
            {
                return;
            }

            if (parameter == null)
            {
                parameter = new SaveInt(saveKey, 0);
            }
            current = (int) Saves.Get(parameter);

            // The saved value is clamped into range, so with 3 toggles, 5 becomes 2 and -1 becomes
            // 0.
            if (current > toggles.Length - 1)
            {
                current = toggles.Length - 1;
            }

            if (current < 0)
            {
                current = 0;
            }

            // If the toggle is already on, Select runs directly. Otherwise the toggle is only
            // switched on, and selection is left to whatever handles that toggle's change.
            if (toggles[current].isOn)
            {
                Select(current);
            }
            else
            {
                toggles[current].isOn = true;
            }
        }

        protected virtual void Save()
        {
            // The first Save creates the parameter with the current index, and later calls update
            // its Value before Saves.Set stores it.
            if (parameter == null)
            {
                parameter = new SaveInt(saveKey, current);
            }
            else
            {
                parameter.Value = current;
            }

            Saves.Set(parameter);
        }

        protected virtual void SelectToggle(int index)
        {
            // Subclasses can override this; the base raises message with the index.
            Event(message, index);
        }
    }
}
