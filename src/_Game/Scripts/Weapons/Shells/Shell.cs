using UnityEngine;

namespace CyreLor.WEAPONS
{
    /// <summary>
    /// Полёт снаряда: ведёт тело снаряда к цели (target, а без неё — к точке point) или по траектории.
    /// FixedUpdate вызывает ShellBehavior.
    /// </summary>
    public abstract class Shell
    {
        protected Rigidbody rigidbody;
        protected Transform target;
        protected Vector3 point;
        protected Vector3[] trajectory;
        protected Settings settings;

        protected Vector3 TargetPosition => target != null ? target.position : point;

        public virtual void Init(Rigidbody rigidbody, Transform target, Vector3 point, Vector3[] trajectory, Settings settings)
        {
            this.rigidbody = rigidbody;
            this.target = target;
            this.point = point;
            this.trajectory = trajectory;
            this.settings = settings;
        }

        public abstract void FixedUpdate();
    }
}
