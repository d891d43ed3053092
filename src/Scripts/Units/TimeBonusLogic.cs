/*
 * Runs a timed effect on a player in three phases. Start reads the duration and launches a
 * countdown coroutine on a shared runner keyed by the logic object, Begin applies the effect one
 * frame later, and End undoes it and notifies the player through EndBonus. Each subclass changes
 * one setting on the owning player in Begin and restores it in End, taking its values from the
 * same parameter array. Stop halts the countdown without calling End, so a restart through
 * PlayerCrowd.StartBonus calls Begin again on an already active bonus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public abstract class TimeBonusLogic
    {
        float timer;
        Sprite icon;
        float duration;

        public abstract string Type { get; }
        public bool Active { get; set; }
        public float Timer => timer;
        public Sprite Sprite { get => icon; set => icon = value; }

        public virtual void Start(ColliderInfo colliderInfo, params object[] parameters)
        {
            duration = parameters.Get<float>(0);

            // The coroutine is keyed by this object, so Stop ends exactly this bonus's countdown.
            StaticType.Coroutines.Instance<ICoroutines>().StartStaticCoroutine(this, Action(colliderInfo));
        }

        public virtual void Begin(ColliderInfo colliderInfo)
        {
            Active = true;
        }

        public virtual void End(ColliderInfo colliderInfo)
        {
            Active = false;

            colliderInfo.Player.EndBonus(Type);
        }

        public virtual void Stop(ColliderInfo colliderInfo)
        {
            // Skips stopping when the coroutine runner no longer exists.
            if(StaticType.Coroutines.Exists())
            {
                StaticType.Coroutines.Instance<ICoroutines>().StopStaticCoroutine(this);
            }
        }

        IEnumerator Action(ColliderInfo colliderInfo)
        {
            timer = duration;

            // Waiting one frame means values a subclass assigns after base.Start, as
            // TimeBonusMagnet does, are already set when Begin runs.
            yield return null;

            Begin(colliderInfo);

            // Counts down by frame time, e.g. a duration of 10 at 0.02 seconds per frame ends
            // after about 500 frames.
            while(timer > 0)
            {
                timer -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            End(colliderInfo);
        }
    }

    public class TimeBonusShield : TimeBonusLogic
    {
        public override string Type => "shield";

        public override void Start(ColliderInfo colliderInfo, params object[] parameters)
        {
            base.Start(colliderInfo, parameters);
        }

        public override void Begin(ColliderInfo colliderInfo)
        {
            base.Begin(colliderInfo);

            // Sets the player's Shield flag for the bonus duration; End clears it only after the
            // base End has already notified the player.
            colliderInfo.Player.Shield = true;
        }

        public override void End(ColliderInfo colliderInfo)
        {
            base.End(colliderInfo);

            colliderInfo.Player.Shield = false;
        }
    }

    public class TimeBonusSpeed : TimeBonusLogic
    {
        float speed = 20;
        float defaultSpeed = 10;

        public override string Type => "speed";

        public override void Start(ColliderInfo colliderInfo, params object[] parameters)
        {
            // Index 1 is the boosted speed and index 2 the speed restored in End.
            speed = parameters.Get<float>(1);
            defaultSpeed = parameters.Get<float>(2);

            base.Start(colliderInfo, parameters);
        }

        public override void Begin(ColliderInfo colliderInfo)
        {
            base.Begin(colliderInfo);

            colliderInfo.Player.SetSpeed(speed);
        }

        public override void End(ColliderInfo colliderInfo)
        {
            base.End(colliderInfo);

            colliderInfo.Player.SetSpeed(defaultSpeed);
        }
    }

    public class TimeBonusRadius : TimeBonusLogic
    {
        float radius = 20;
        float defaultRadius = 8;

        public override string Type => "radius";

        public override void Start(ColliderInfo colliderInfo, params object[] parameters)
        {
            // Same layout as the speed bonus: index 1 is the enlarged recruiter radius and index 2
            // the radius restored in End.
            radius = parameters.Get<float>(1);
            defaultRadius = parameters.Get<float>(2);

            base.Start(colliderInfo, parameters);
        }

        public override void Begin(ColliderInfo colliderInfo)
        {
            base.Begin(colliderInfo);

            colliderInfo.Player.SetRadius(radius);
        }

        public override void End(ColliderInfo colliderInfo)
        {
            base.End(colliderInfo);

            colliderInfo.Player.SetRadius(defaultRadius);
        }
    }

    public class TimeBonusMagnet : TimeBonusLogic
    {
        float radius = 20;
        float defaultRadius = 8;

        public override string Type => "magnet";

        public override void Start(ColliderInfo colliderInfo, params object[] parameters)
        {
            base.Start(colliderInfo, parameters);

            // Read after base.Start, which is still in time because Begin runs only after the
            // coroutine's first frame wait.
            radius = parameters.Get<float>(1);
            defaultRadius = parameters.Get<float>(2);
        }

        public override void Begin(ColliderInfo colliderInfo)
        {
            base.Begin(colliderInfo);

            colliderInfo.Player.SetRadius(radius);
        }

        public override void End(ColliderInfo colliderInfo)
        {
            base.End(colliderInfo);

            colliderInfo.Player.SetRadius(defaultRadius);
        }
    }

    public class TimeBonusX2 : TimeBonusLogic
    {
        public override string Type => "x2";

        public override void Begin(ColliderInfo colliderInfo)
        {
            base.Begin(colliderInfo);

            // Each eligible recruit is then worth two units until End resets the count to 1.
            colliderInfo.Player.SetCountRecruit(2);
        }

        public override void End(ColliderInfo colliderInfo)
        {
            base.End(colliderInfo);

            colliderInfo.Player.SetCountRecruit(1);
        }
    }
}
