// Stand-in for DOTween's tween manager: the live tweens, advanced each frame by a runner component on a
// "[DOTween]" object created on first use (and again after the scene was emptied), by Time.deltaTime or unscaled.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update() => TweenManager.Update();

        private void OnDestroy() => TweenManager.RunnerDestroyed(this);
    }
}

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static Core.DOTweenComponent runner;

        internal static T Add<T>(T tween) where T : Tween
        {
            EnsureRunner();
            tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween) => tweens.Remove(tween);

        private static void EnsureRunner()
        {
            if (runner != null)
                return;
            if (!ReferenceEquals(runner, null))
                tweens.Clear();
            var go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Core.DOTweenComponent>();
        }

        // The scene was emptied: its tweens end with it, silently.
        internal static void RunnerDestroyed(Core.DOTweenComponent component)
        {
            if (ReferenceEquals(component, runner))
                tweens.Clear();
        }

        internal static void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.active)
                    continue;
                var dt = tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                tween.Update(dt * DOTween.timeScale * tween.timeScale);
            }
        }
    }
}
