// Stand-in for DOTween's Sequence: tweens and callbacks placed on one timeline (Append, Join, Insert, Prepend,
// intervals), which the sequence drives as it runs; it loops, eases (linear by default) and calls back like a tween.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float At;
            public Tween Tween;
            public TweenCallback Callback;
        }

        private readonly List<Item> items = new List<Item>();
        private Item[] ordered;
        private float lastAppendAt;
        private float lastLocal = -1f;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal Sequence Add(Tween tween, float at, bool shiftOthers = false)
        {
            // A tween added after the sequence has started is dropped here without a message,
            // whereas DOTween also rejects it but logs a warning.
            if (tween == null || startupDone || !tween.active || tween.sequenceParent != null)
                return this;
            TweenManager.Remove(tween);
            tween.sequenceParent = this;
            if (tween.loops < 0)
                tween.loops = 1;
            if (shiftOthers)
                Shift(tween.SlotDuration);
            tween.sequencedPosition = at;
            items.Add(new Item { At = at, Tween = tween });
            lastAppendAt = at;
            duration = Math.Max(duration, at + tween.SlotDuration);
            return this;
        }

        internal Sequence AddInterval(float interval, bool prepend)
        {
            if (startupDone)
                return this;
            if (prepend)
                Shift(interval);
            else
                duration += Math.Max(0f, interval);
            return this;
        }

        private void Shift(float by)
        {
            foreach (var item in items)
            {
                item.At += by;
                if (item.Tween != null)
                    item.Tween.sequencedPosition = item.At;
            }
            lastAppendAt += by;
            duration += by;
        }

        protected override void Startup()
        {
            ordered = items.OrderBy(i => i.At).ToArray();
        }

        protected override void ApplyValue(float eased, int increment)
        {
            var local = eased * duration;
            if (local < lastLocal)
            {
                for (var i = ordered.Length - 1; i >= 0; i--)
                    if (ordered[i].Tween != null)
                        ordered[i].Tween.SequenceGoto(local - ordered[i].At);
            }
            else
            {
                foreach (var item in ordered)
                {
                    if (!active)
                        return;
                    if (item.Callback != null)
                    {
                        if (lastLocal < item.At && item.At <= local)
                            Call(item.Callback);
                    }
                    else if (local >= item.At || item.Tween.startupDone)
                        item.Tween.SequenceGoto(local - item.At);
                }
            }
            lastLocal = local;
        }

        internal override void LoopRestarted()
        {
            if (loopType == LoopType.Yoyo)
                return;
            for (var i = ordered.Length - 1; i >= 0; i--)
                if (ordered[i].Tween != null)
                    ordered[i].Tween.SequenceGoto(-ordered[i].At - 1f);
            lastLocal = -1f;
        }

        internal override void Rewound()
        {
            lastLocal = -1f;
        }

        internal override void Killed()
        {
            foreach (var item in items)
                if (item.Tween != null && item.Tween.active)
                {
                    item.Tween.active = false;
                    item.Tween.Killed();
                }
        }
    }
}
