/*
 * Switches the music between the "slow" and "fast" placements according to a time bonus. While the
 * bonus has time left the fast track plays, and a coroutine returns to slow once it runs out.
 */
using System.Collections;
using UnityEngine;

namespace CyreLor
{
    public class MusicControllerBase : MusicController
    {
        [SerializeField]
        private string bonusId = "timeBonuses.speedboost";

        private DataTimeBonus dataTimeBonus;

        protected override void Init()
        {
            base.Init();

            this.dataTimeBonus = ExtensionsBase.GetData<DataTimeBonus>(ReferenceType.TimeBonuses, this.bonusId);
            
            if (this.dataTimeBonus != null)
            {
                this.dataTimeBonus.OnChangedItem += this.Switch;
                this.Switch();
            }
        }

        private void Switch()
        {
            if (this.dataTimeBonus.Left.current > 0)
            {
                this.Fast();
            }
            else
            {
                this.Play("slow");
            }
        }

        private void Fast()
        {
            this.Play("fast");

            StaticType.Coroutines.Instance<ICoroutines>().StopStaticCoroutine(this);
            // Any earlier wait started by this controller is stopped first, so each bonus change
            // restarts a single countdown from the remaining time.
            StaticType.Coroutines.Instance<ICoroutines>().StartStaticCoroutine(this, this.StopMusicCoroutine((float)this.dataTimeBonus.Left));
        }

        private IEnumerator StopMusicCoroutine(float time)
        {
            yield return new WaitForSeconds(time);

            // After the first wait, the remaining time is polled every 0.1 s until it reaches
            // zero, covering time added during the wait.
            while ((float)this.dataTimeBonus.Left > 0)
            {
                yield return new WaitForSeconds(0.1f);
            }

            this.Play("slow");

            this.dataTimeBonus.Send();
        }
    }
}
