/*
 * Effect service that registers itself as StaticType.Effects in Awake and, in OnDestroy, clears
 * the registration only if it is still the registered instance. Play reuses a pooled copy for the
 * id when one is waiting; otherwise it copies that id's prefab under Container. Either way it then
 * starts the copy's ParticleSystem. PutIntoPool stops, reparents and deactivates a copy and files
 * it under an id, so callers should pass the same id they played it with.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Сервис эффектов (StaticType.Effects): копия префаба эффекта по id (или из пула этого id), запущенная в точке.
    /// Id без префаба (и -1) даёт пустой эффект, чтобы его всё равно можно было держать и вернуть в пул.
    /// </summary>
    public class Effects : ResourcesContainer, IEffects, IStatic
    {
        [SerializeField]
        private EffectResource[] effects = new EffectResource[0];

        private readonly Dictionary<int, List<ParticleSystem>> pool = new Dictionary<int, List<ParticleSystem>>();

        /// <summary>
        /// Falls back to this object's own transform and caches it on first use.
        /// </summary>
        public Transform Container => container != null ? container : container = transform;

        protected override IResource[] GetResources()
        {
            return effects;
        }

        public Transform Play(int id, Vector3 position)
        {
            return Play(id, position, Quaternion.identity);
        }

        public Transform Play(int id, Vector3 position, Quaternion rotation)
        {
            Transform effect = null;
            // The pool works first in, first out: the oldest returned copy is reused first.
            if (pool.TryGetValue(id, out var pooled) && pooled.Count > 0)
            {
                effect = pooled[0].transform;
                pooled.RemoveAt(0);
            }

            if (effect != null)
            {
                effect.SetPositionAndRotation(position, rotation);
                effect.gameObject.SetActive(true);
            }
            else
            {
                var created = Instantiate(id, position, rotation, Container);
                // A null result means no prefab matched the id. A bare object with an empty
                // ParticleSystem is built so the caller still gets a transform it can later pool.
                if (created == null)
                {
                    created = new GameObject($"Effect [{id}]");
                    created.AddComponent<ParticleSystem>();
                    created.transform.SetParent(Container);
                    created.transform.SetPositionAndRotation(position, rotation);
                }
                effect = created.transform;
            }

            var particles = effect.GetComponent<ParticleSystem>();
            if (particles != null)
                particles.Play();
            return effect;
        }

        public void PutIntoPool(int id, ParticleSystem effect)
        {
            if (effect == null)
                return;

            effect.Stop();
            effect.transform.SetParent(Container);
            effect.gameObject.SetActive(false);
            if (!pool.TryGetValue(id, out var pooled))
                pool[id] = pooled = new List<ParticleSystem>();
            // Returning the same copy twice is ignored, so one copy is never handed out to two
            // callers.
            if (!pooled.Contains(effect))
                pooled.Add(effect);
        }

        public void Reaction(Message message, params object[] parameters)
        {
        }

        private void Awake()
        {
            StaticContainer.Set(StaticType.Effects, this);
        }

        private void OnDestroy()
        {
            if (ReferenceEquals(StaticContainer.Get(StaticType.Effects), this))
                StaticContainer.Set(StaticType.Effects, null);
        }
    }
}
