/*
 * A fired shell that explodes once, either on touching a collider not of its own team or when a
 * random lifetime from its settings runs out. Init must run first, because it supplies the
 * settings and the Shell whose FixedUpdate drives each physics step. On exploding, the shell plays
 * its effect, passes the hit to the explosion system and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.WEAPONS
{
    public class ShellBehavior : MonoBehaviour, ITeam
    {
        private Vector3 point = Vector3.zero;
        [SerializeField]
        private ShellType type;
        [SerializeField]
        private Rigidbody rigidbody;
        [SerializeField]
        private int vfxId;

        private Settings settings;
        private Shell shell;

        private int team;
        private bool exploded;
        public int PerformerId { get; set; }
        public int Team { get => team; set => team = value; }
        public ShellType Type => type;
        public Rigidbody Rig => rigidbody;

        public void Init(Settings settings, Shell shell)
        {
            this.settings = settings;
            this.shell = shell;
            // The lifetime is drawn separately for each shell, so shells of one type can last
            // different times.
            StartCoroutine(LifeTime(settings[SettingName.LifeTime].RandomValue()));
        }

        private IEnumerator LifeTime(float t)
        {
            yield return new WaitForSeconds(t);
            Explosion(PerformerId, null);
        }

        private void FixedUpdate()
        {
            shell.FixedUpdate();
        }

        private void OnTriggerEnter(Collider collider)
        {
            var unitRoot = this.Instance<ICollidersContainer>(StaticType.CollidersContainer).GetCollider(collider);
            if (unitRoot != null)
            {
                var teamController = unitRoot.TeamController;
                // A collider with no registered unit root, or whose unit has no team controller,
                // still explodes the shell.
                if (teamController != null && teamController.Team == this.Team)
                {
                    return;
                }
            }
            Explosion(PerformerId, collider);
        }

        private void Explosion(int perofrmerId, Collider collider)
        {
            // Stops a second explosion, for example from several trigger hits in one physics step,
            // because Destroy only takes effect after the current frame.
            if (exploded) return;
            exploded = true;
            this.Instance<IEffects>(StaticType.Effects).Play(vfxId, transform.position, transform.rotation);
            this.Instance<IExplosionSystem>(StaticType.ExplosionSystem).Explosion(perofrmerId, vfxId, Team, transform.position, collider, settings);

            DestroyShell();
        }

        private void DestroyShell()
        {
            shell = null;
            Destroy(gameObject);
        }
    }
}
