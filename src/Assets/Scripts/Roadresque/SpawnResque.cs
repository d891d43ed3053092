/*
 * Spawns traffic units in timed waves and tracks them. A coroutine waits a start delay, then
 * creates a set number of units per cycle, with delays between them. Units that reach the end of
 * their way are removed and destroyed, and once none are left a new wave is requested. A failed
 * unit crashes and all spawning on this component stops. The coroutine handle doubles as a guard,
 * so only one wave runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.ROADRESQUE
{
    public class SpawnResque : Spawn
    {
        [SerializeField] private int count = 1;
        [SerializeField] private Clamper spawnDelay = new Clamper(1.5f, 1.5f, 1.5f);
        [SerializeField] private Clamper speed = new Clamper(7, 10, 10);
        [SerializeField] private GameObject[] randomModels;
        [SerializeField] private bool canRotation;
        [SerializeField] private int cycles = 1;
        [SerializeField] private Clamper cycleDelay = new Clamper(3, 3, 3);
        [SerializeField] private Clamper startDelay = new Clamper(0, 0, 0);
        [SerializeField] private bool spawnOnStart;

        [SerializeField] private GameObject[] signalGameObjects;

        private List<UnitResque> spawned;

        UnitResque player;

        private Coroutine spawnCoroutine;

        private GameControllerResque GameControllerTraffic
        {
            get
            {
                return ExtensionsBase.Instance<GameControllerResque>(StaticType.GameManager);
            }
        }

        private void OnEndWay(UnitResque vehicleTraffic, bool result)
        {
            if (result)
            {
                spawned.Remove(vehicleTraffic);
                Destroy(vehicleTraffic.gameObject);
                // A new wave starts only when the list empties, and Spawn ignores the request if
                // the current wave is still being spawned.
                if (spawned.Count == 0)
                {
                    Spawn();
                }
            }
            else
            {
                vehicleTraffic.Crash();
                // StopAllCoroutines leaves spawnCoroutine set, so Spawn stays blocked until
                // ResetSpawn clears the handle.
                StopAllCoroutines();
            }
        }
        private void Start()
        {
            if (spawnOnStart)
            {
                Spawn();
            }
        }
        /// <summary>
        /// Cancels a running wave and removes every tracked unit before starting fresh; the handle
        /// is cleared first, otherwise Spawn would return without doing anything.
        /// </summary>
        public void ResetSpawn()
        {
            if (spawnCoroutine != null)
            {
                StopCoroutine(spawnCoroutine);
                spawnCoroutine = null;
            }
            if (spawned != null)
            {
                foreach (var item in spawned)
                {
                    Destroy(item.gameObject);
                }
                spawned.Clear();
            }
            Spawn();
        }
        public void Spawn()
        {
            if (spawnCoroutine != null)
            {
                return;
            }
            player = GameControllerTraffic.Unit;
            // One speed is rolled per wave and is shared by every unit that wave creates.
            speed.current = speed.RandomValue();
            spawnCoroutine = StartCoroutine(TrafficCoroutine());
        }

        IEnumerator TrafficCoroutine()
        {
            yield return null;
            if (spawned == null)
            {
                spawned = new List<UnitResque>();
            }

            float time = startDelay.RandomValue();
            yield return new WaitForSeconds(time);

            // For example, count 2, cycles 3, a spawn delay of 1.5 s and a cycle delay of 3 s give
            // six units over 18 s, because the cycle delay also follows the last cycle.
            for (int c = 0; c < cycles; c++)
            {
                for (int i = 0; i < count; i++)
                {
                    spawned.Add(SpawnUnit());
                    yield return new WaitForSeconds(spawnDelay.RandomValue());
                }

                if (cycles > 1)
                {
                    yield return new WaitForSeconds(cycleDelay.RandomValue());
                }
            }
            spawnCoroutine = null;
        }

        private UnitResque SpawnUnit()
        {
            var t = Instantiate(ResourcesLoader.Load<UnitResque>("Prefabs/Units/units.logic"));
            // Init runs before SetModel because SetModel picks the layer from IsMe.
            t.Init(false);
            t.SetSpeed(speed);
            if (randomModels.Length != 0)
            {
                t.SetModel(Instantiate(randomModels.RandomElement()));
            }
            t.OnEndMove += OnEndWay;

            // The signal objects are only checked here, and each null entry is logged.
            if (signalGameObjects != null)
            {
                foreach (var s in signalGameObjects)
                {
                    if (s == null)
                    {
                        Debug.LogError($"SignalGameObject is null!!!", this);
                    }
                }
            }
            return t;
        }

        private void OnDestroy()
        {
            if (spawned != null)
            {
                foreach (var p in spawned)
                {
                    // Units already destroyed elsewhere compare equal to null in Unity and are
                    // skipped.
                    if (p != null)
                    {
                        Destroy(p.gameObject);
                    }
                }
                spawned.Clear();
                spawned = null;
            }
        }
    }
}
