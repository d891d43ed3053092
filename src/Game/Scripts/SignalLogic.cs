/*
 * Animates a signal prop. Play starts a scale tween, and its completion callback starts a
 * coroutine that lights the "prop_Light" child for two seconds, plays the mixer sound, switches
 * the light off and tweens the scale back to 1.
 */
using UnityEngine;

namespace CyreLor.TRAFFIC
{

    public class SignalLogic : MonoBehaviour
    {
        [SerializeField, SoundMixerSelector(new SoundMixer[] { })]
        private int signalSound = -1;
        [SerializeField]
        private float distanceSound = 50f;

        public void Play(Transform position)
        {
            transform.TweenScale(() =>
            {
                StartCoroutine(SpawnSignalRoutine(position));
            }, 1.25f, 0.25f, TweenMode.OneWay, 1);
        }

        private System.Collections.IEnumerator SpawnSignalRoutine(Transform positionDistance)
        {
            transform.Find("prop_Light").gameObject.SetActive(true);
            yield return new WaitForSeconds(2f);

            // The sound is limited by distance only when distanceSound is positive and a transform
            // was given; otherwise it always plays. With distanceSound 50, a transform 60 units
            // away stays silent, while one 30 units away hears it.
            if (distanceSound > 0f && positionDistance != null)
            {
                if (Vector3.Distance(positionDistance.position, transform.position) < distanceSound)
                {
                    ExtensionsBase.Instance<ISounds>(StaticType.Sounds).Play(signalSound, transform.position);
                }
            }
            else
            {
                ExtensionsBase.Instance<ISounds>(StaticType.Sounds).Play(signalSound, transform.position);
            }

            transform.Find("prop_Light").gameObject.SetActive(false);

            transform.TweenScale(null, 1f, 0.25f, TweenMode.OneWay, 1);
        }

        private void OnDestroy()
        {
            // Calls StopAllTweens on this transform when the object is destroyed.
            transform.StopAllTweens();
        }
    }
}
