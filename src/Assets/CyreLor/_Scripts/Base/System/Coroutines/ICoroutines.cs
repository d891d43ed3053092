using System.Collections;

namespace CyreLor
{
    /// <summary>
    /// Корутины, которые выполняются на сервисе, а не на вызывающем объекте (переживают его выключение).
    /// </summary>
    public interface ICoroutines
    {
        void StartStaticCoroutine(object owner, IEnumerator routine);

        /// <summary>
        /// Stops routines by owner, so pass the same owner used when starting them.
        /// </summary>
        void StopStaticCoroutine(object owner);
    }
}
