/*
 * Builds AI action objects for the bots. Awake records the component in a static instance that
 * outlives scene loads, and CreateAction sends a parameter array through the virtual Create, which
 * chooses an action from the array's first element. Subclasses can override Create to change what
 * gets built. The typed CreateFollow and CreateSearch helpers construct actions directly.
 */
using UnityEngine;

namespace CyreLor.BOTS
{
    public class ActionsFactory : MonoBehaviour
    {
        /// <summary>
        /// Set by each Awake, so the most recently woken factory wins.
        /// </summary>
        protected static ActionsFactory instance;
        
        void Awake()
        {
            
            DontDestroyOnLoad(this);
            instance = this;
            
        }

        public static AIActionBase CreateAction(params object[] parameters)
        {
            // Until some factory's Awake has run, every CreateAction call yields null.
            if (instance == null)
                return null;
            return instance.Create(parameters);
        }

        /// <summary>
        /// Unlike CreateAction, these helpers need no factory instance; the overload is picked by
        /// whether a PController or a Transform is followed.
        /// </summary>
        public static AIActionBase CreateFollow(PController pController, AI ai, float time)
        {
            return new FollowPController(pController, ai, time);
        }
        
        public static AIActionBase CreateFollow(Transform transform, AI ai, float time)
        {
            return new FollowAction(transform, ai, time);
        }

        /// <summary>
        /// Takes the flag first but hands it to SearchAction last, the same order the Search case
        /// uses.
        /// </summary>
        public static AIActionBase CreateSearch(bool enemy, float time, AI ai)
        {
            return new SearchAction(time, ai, enemy);
        }

        protected virtual AIActionBase Create(params object[] parameters)
        {
            // Element 0 selects the kind; AISettings, for example, passes (Follow, target, ai,
            // -1f).
            var action = parameters.Get<AIAction>(0);
            switch (action)
            {
                // None and any unlisted value both reach the final return null.
                case AIAction.None:
                    break;
                case AIAction.Follow:
                    return new FollowAction(parameters.Get<Transform>(), parameters.Get<AI>(), parameters.Get<float>());

                case AIAction.Patrol:
                    // AISettings supplies the way, the AI, the way's nearest index and false.
                    return new PatrolAction(parameters.Get<Way>(), parameters.Get<AI>(), parameters.Get<int>(), parameters.Get<bool>());

                case AIAction.Movement:
                    return new MovementAction(parameters.Get<Vector3>(), parameters.Get<float>(), parameters.Get<AI>());

                case AIAction.Rest:
                    return new RestAction(parameters.Get<float>(), parameters.Get<AI>());

                case AIAction.Search:
                    return new SearchAction(parameters.Get<float>(), parameters.Get<AI>(), parameters.Get<bool>());

                default:
                    break;
            }
            return null;
        }
         
    }
}
