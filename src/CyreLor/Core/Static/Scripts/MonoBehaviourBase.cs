/*
 * Base component for game scripts. Each service property calls StaticType.Instance on every read
 * and does not store the result. The protected helpers forward to the StaticType and ReferenceType
 * extension methods for lookup, existence checks, subscription, message delivery and data access.
 */
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Базовый компонент: доступ к сервисам, шине и данным профиля.
    /// </summary>
    public class MonoBehaviourBase : MonoBehaviour
    {
        /// <summary>Вибрация, запомненная наследником.</summary>
        protected IVibrationSystem vibrationSystem;

        /// <summary>
        /// Each read resolves the service again, so a service that is replaced in the container is
        /// picked up on the next access.
        /// </summary>
        protected IUI UI => StaticType.UI.Instance<IUI>();

        /// <summary>
        /// The payer is the profile service, read through its IPayer interface.
        /// </summary>
        protected IPayer Payer => StaticType.ProfileCommon.Instance<IPayer>();

        protected IAnalytics Analytics => StaticType.Analytics.Instance<IAnalytics>();

        protected ICoroutines Coroutines => StaticType.Coroutines.Instance<ICoroutines>();

        protected IResourcesLoader ResourcesLoader => StaticType.ResourcesLoader.Instance<IResourcesLoader>();

        protected IVibrationSystem VibrationSystem => StaticType.VibrationSystem.Instance<IVibrationSystem>();

        protected IRespawnController RespawnController => StaticType.RespawnController.Instance<IRespawnController>();

        protected IPool Pool => StaticType.Pool.Instance<IPool>();

        protected IStatic Instance(StaticType type)
        {
            return type.Instance();
        }

        protected T Instance<T>(StaticType type)
        {
            return type.Instance<T>();
        }

        /// <summary>
        /// Lets a subclass check that a service is registered before resolving it with Instance.
        /// </summary>
        protected bool Exists(StaticType type)
        {
            return type.Exists();
        }

        protected void AddSubscriber(StaticType type, ISubscriber subscriber)
        {
            type.AddSubscriber(subscriber);
        }

        protected void RemoveSubscriber(StaticType type, ISubscriber subscriber)
        {
            type.RemoveSubscriber(subscriber);
        }

        /// <summary>
        /// Hands the message straight to type.Reaction rather than going through a sender's
        /// subscriber list.
        /// </summary>
        protected void Reaction(StaticType type, Message message, params object[] parameters)
        {
            type.Reaction(message, parameters);
        }

        /// <summary>
        /// The constraint limits T to Data types; the lookup itself is done by the ReferenceType
        /// extension method.
        /// </summary>
        protected T GetData<T>(ReferenceType type, string id) where T : Data
        {
            return type.GetData<T>(id);
        }

        protected T GetDatas<T>(ReferenceType type) where T : DataCollection
        {
            return type.GetDatas<T>();
        }
    }
}
