/*
 * Scene-persistent registry of Way objects, published in the static container under
 * StaticType.Ways. Awake keeps it across scene loads and registers it, and Start subscribes to the
 * scene manager and collects the ways. The array is rebuilt from all GameObjects tagged Way
 * whenever a level loads or the Battle page is set. GetRandom and GetByIndex read from that array.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class WaysContainer : MonoBehaviour, IWays
    {
        /// <summary>
        /// Replaced wholesale by each FindAllWays call, so an index only refers to the array built
        /// by the latest scan.
        /// </summary>
        [SerializeField]
        private Way[] ways;
        private List<ISubscriber> subscribers;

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
            if (subscriber == null)
            {
                Debug.LogErrorFormat("Subscriber is null! {0}", Description);
                return;
            }

            if (Subscribers.Contains(subscriber))
            {
                return;
            }

            Subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(ISubscriber subscriber)
        {
            Subscribers.Remove(subscriber);
        }

        public void Event(Message message, params object[] parameters)
        {
            for (int i = 0; i < Subscribers.Count; i++)
            {
                Subscribers[i].Reaction(message, parameters);
            }
        }

        public string Description
        {
            get
            {
                return "[WaysContainer] " + name;
            }
            set
            {
                name = value;
            }
        }

        public virtual void Reaction(Message message, params object[] parameters)
        {
            switch (message)
            {
                case Message.LevelLoaded:
                    FindAllWays();
                    break;

                case Message.SetPage:
                    // The page is read from the first parameter; pages other than Battle leave the
                    // array untouched.
                    var page = parameters.Get<Page>(0);
                    if (page == Page.Battle)
                    {
                        FindAllWays();
                    }

                    break;
            }
        }

        private void Awake()
        {
            // The object survives scene loads, which is why it rescans for ways on LevelLoaded
            // instead of relying on the first scan.
            DontDestroyOnLoad(this);
            SaveInstance();
        }

        /// <summary>
        /// Reports non-empty no matter how many ways were found.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return false;
            }
        }

        public StaticType StaticType
        {
            get
            {
                return StaticType.Ways;
            }
        }

        public void SaveInstance()
        {
            StaticContainer.Set(StaticType, this);
        }

        public void DeleteInstance()
        {
            // Clears this type's slot by storing null.
            StaticContainer.Set(StaticType, null);
        }

        private void OnDestroy()
        {
            // Clears the static slot before unsubscribing from the scene manager, so the static
            // lookup no longer returns this object once it is being destroyed.
            DeleteInstance();
            StaticType.SceneManager.RemoveSubscriber(this);
        }

        private void Start()
        {
            StaticType.SceneManager.AddSubscriber(this);
            FindAllWays();
        }

        private void FindAllWays()
        {
            // Only active tagged objects are found, and the array size matches the number of
            // objects found.
            var wayObjects = GameObject.FindGameObjectsWithTag("Way");
            ways = new Way[wayObjects.Length];
            for (int i = 0; i < ways.Length; i++)
            {
                ways[i] = wayObjects[i].GetOrAdd<Way>();
            }
        }

        public Way GetRandom()
        {
            return ways.RandomElement();
        }

        /// <summary>
        /// An out-of-range index returns null instead of throwing. For example, with 3 ways,
        /// indices 0 to 2 are valid, while -1 or 3 return null.
        /// </summary>
        public Way GetByIndex(int index)
        {
            if (index < 0 || index >= ways.Length)
            {
                return null;
            }

            return ways[index];
        }
    }
}
