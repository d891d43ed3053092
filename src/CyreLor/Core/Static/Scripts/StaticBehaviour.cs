/*
 * Base for services. Awake registers the instance in StaticContainer under its StaticType, and
 * OnDestroy removes it only if the container still holds this instance. It also acts as a sender:
 * Event delivers a message to every current subscriber. Subclasses override StaticType and may
 * override Reaction to handle messages.
 */
using System.Collections.Generic;

namespace CyreLor
{
    /// <summary>
    /// Сервис-компонент: регистрируется в StaticContainer при Awake, удаляется при уничтожении; рассылает сообщения подписчикам.
    /// </summary>
    public abstract class StaticBehaviour : MonoBehaviourBase, IStatic, ISender
    {
        /// <summary>
        /// Each service keeps its own subscriber list.
        /// </summary>
        private readonly List<ISubscriber> subscribers = new List<ISubscriber>();

        public virtual StaticType StaticType => StaticType.None;

        public virtual void Reaction(Message message, params object[] parameters)
        {
        }

        public virtual void AddSubscriber(ISubscriber subscriber)
        {
            // Null and repeated subscribers are skipped, so each subscriber gets every message
            // once.
            if (subscriber != null && !subscribers.Contains(subscriber))
                subscribers.Add(subscriber);
        }

        public virtual void RemoveSubscriber(ISubscriber subscriber)
        {
            subscribers.Remove(subscriber);
        }

        public virtual void Event(Message message, params object[] parameters)
        {
            // Sends to a snapshot, so handlers can add or remove subscribers during dispatch.
            // Anyone removed mid-dispatch still receives the current message.
            foreach (var subscriber in subscribers.ToArray())
                subscriber.Reaction(message, parameters);
        }

        public virtual void SaveInstance()
        {
            // Overwrites any instance already registered under the same StaticType.
            StaticContainer.Set(StaticType, this);
        }

        public virtual void DeleteInstance()
        {
            // Clears the slot only if it still holds this instance, so destroying an older
            // duplicate does not unregister the service that replaced it.
            if (ReferenceEquals(StaticContainer.Get(StaticType), this))
                StaticContainer.Set(StaticType, null);
        }

        protected virtual void Awake()
        {
            // Registration happens in Awake, which Unity runs before Start for objects loaded
            // together. Services are therefore registered by the time other components look them
            // up in Start, as RankSystem does.
            SaveInstance();
        }

        protected virtual void OnDestroy()
        {
            DeleteInstance();
        }
    }
}
