/*
 * Runs routines on this object on behalf of owners and maps each running wrapper to its owner.
 * This lets an owner stop all its routines at once. Finished routines remove themselves from the
 * map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace CyreLor
{
    /// <summary>
    /// Запускает корутины владельцев на себе; останавливает все корутины владельца по запросу.
    /// </summary>
    public class Coroutines : StaticBehaviour, ICoroutines
    {
        private readonly Dictionary<IEnumerator, object> owners = new Dictionary<IEnumerator, object>();

        public override StaticType StaticType => StaticType.Coroutines;

        public void StartStaticCoroutine(object owner, IEnumerator routine)
        {
            IEnumerator wrapper = null;
            // The variable is declared first so the lambda can remove the wrapper it is assigned
            // to. Run's body does not start until the coroutine advances, so the variable is set
            // before done can run.
            wrapper = Run(routine, () => owners.Remove(wrapper));
            owners[wrapper] = owner;
            StartCoroutine(wrapper);
        }

        public void StopStaticCoroutine(object owner)
        {
            // The keys are copied to a list first because removing entries while enumerating the
            // dictionary would throw.
            foreach (var wrapper in owners.Where(pair => ReferenceEquals(pair.Value, owner)).Select(pair => pair.Key).ToList())
            {
                owners.Remove(wrapper);
                StopCoroutine(wrapper);
            }
        }

        private static IEnumerator Run(IEnumerator routine, Action done)
        {
            // Yielding the nested enumerator makes the routine run to its end before done is
            // called.
            yield return routine;
            done();
        }
    }
}
