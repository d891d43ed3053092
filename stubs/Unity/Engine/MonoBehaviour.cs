// Stand-in for UnityEngine.MonoBehaviour: coroutines and Invoke; the life cycle itself runs in PlayerLoop.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Coroutine and Invoke calls pass this behaviour to PlayerLoop, which runs them; the
    /// parameterless CancelInvoke and IsInvoking pass a null method name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)PlayerLoop.CallMessage(this, methodName, null));

        public void StopCoroutine(Coroutine routine) => PlayerLoop.StopCoroutine(routine);

        public void StopCoroutine(IEnumerator routine) => PlayerLoop.StopCoroutine(this, routine);

        public void StopAllCoroutines() => PlayerLoop.StopCoroutines(this);

        public void Invoke(string methodName, float time) => PlayerLoop.Invoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => PlayerLoop.Invoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => PlayerLoop.CancelInvoke(this, null);

        public void CancelInvoke(string methodName) => PlayerLoop.CancelInvoke(this, methodName);

        public bool IsInvoking() => PlayerLoop.IsInvoking(this, null);

        public bool IsInvoking(string methodName) => PlayerLoop.IsInvoking(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
