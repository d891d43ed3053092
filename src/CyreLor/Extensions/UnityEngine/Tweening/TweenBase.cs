/*
 * Holds inspector-set tween settings shared by the concrete tween types: whether the tween is
 * used, its mode, target transform, time, delay and cycle count. Subclasses call Start first and
 * stop when it returns false, then pass OnEndTweenMethod as the completion callback so OnEndTween
 * fires when the tween ends.
 */
namespace CyreLor {
    using System;
    using UnityEngine;

    [Serializable]
    public class TweenBase {
        [Header("Используется ли этот твин"), SerializeField]
        private bool use;
        [Header("Режим"), SerializeField]
        private TweenMode mode;
        [Header("Ссылка на объект"), SerializeField]
        private Transform transform;
        [Header("Время выполнения"), SerializeField]
        private float time = 0.05f;
        [Header("Задержка перед выполненением"), SerializeField]
        private float delay = -1.0f;
        [Header("Количество циклов, -1 для бесконечного"), SerializeField]
        private int cycles = 1;
        public Action OnEndTween { get; set; }
        public bool Use { get => use; }
        protected Transform Transform { get => transform; }
        protected TweenMode Mode { get => mode; }
        protected float Time { get => time; }
        protected float Delay { get => delay; }
        protected int Cycles { get => cycles; }

        public virtual bool Start() {
            return use;
        }

        public virtual void Stop() {
            Transform.StopAllTweens();
        }

        public void OnEndTweenMethod() {
            // The null-conditional call means that with no handler assigned nothing happens.
            OnEndTween?.Invoke();
        }
    }
}
