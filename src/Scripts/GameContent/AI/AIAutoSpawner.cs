/*
 * Counts down a serialized budget in a coroutine begun from Start: every ten seconds it decrements
 * count and draws a random way from the shared IWays instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.BOTS
{   
    public class AIAutoSpawner : MonoBehaviour
    {
        [SerializeField]
        int count=5;

        public static void Create(GameObject gameObject)
        {
            gameObject.AddComponent<AIAutoSpawner>();
        }

        private void Start()
        {
            StartCoroutine(Spawning());            
        }

        IEnumerator Spawning()
        {
            // With count at 5 the loop waits five times, about fifty seconds; zero or less ends it
            // at once.
            while (count>0)
            {
                yield return new WaitForSeconds(10f);
                count--;
                var way = ExtensionsBase.Instance<IWays>(StaticType.Ways).GetRandom();
            }
        }
    }
}
