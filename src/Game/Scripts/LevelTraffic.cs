/*
 * Holds a level's traffic spawners and the shared near-miss reward for its vehicles. On Start it
 * gathers every SpawnTraffic among its children, takes the first one whose Team is 0 as the player
 * spawn unless one is already assigned, and calls Spawn on each Team 1 spawner. ResetSpawns and
 * DeleteCrashes forward to those same Team 1 spawners. It also parents building and passenger
 * objects under fixed child paths of the level.
 */
using System;
using UnityEngine;

namespace CyreLor.TRAFFIC
{
    public class LevelTraffic : MonoBehaviourBase
    {
        [SerializeField]
        private SpawnTraffic[] spawns;
        [SerializeField]
        private Clamper timer = new Clamper(0f, 0.1f, 0.1f);
        [SerializeField]
        private SpawnTraffic playerSpawn;
        [SerializeField]
        private ReferenceRewardUniversal reward;

        [SerializeField]
        private bool started;
        private ReferenceRewardUniversal rewardNearMiss;

        public ReferenceRewardUniversal RewardNearMiss
        {
            get
            {
                if (rewardNearMiss == null)
                {
                    rewardNearMiss = reward.Clone();
                    rewardNearMiss.Amount = Math.Round(RewardNearMiss.Amount * 0.1);
                }
                return rewardNearMiss;
            }
        }

        public GameObject Passenger { get; set; }
        public SpawnTraffic PlayerSpawn => playerSpawn;

        private void Start()
        {
            // Init must run first so spawns holds the children found at runtime before StartSpawn
            // walks it.
            Init();
            StartSpawn();
        }

        public void CreateBuildings(GameObject start, GameObject end)
        {
            // Transform.Find returns null when the path is missing under this level's transform.
            start.transform.SetParent(transform.Find("Blocks/block.start/building"), Vector3.zero);
            end.transform.SetParent(transform.Find("Blocks/block.final/building"), Vector3.zero);
        }

        public void CreatePassenger(GameObject passenger)
        {
            // Only one passenger is kept: the previous object is destroyed before the new one is
            // stored and placed at the start block's passenger point.
            if (Passenger != null) Destroy(Passenger);
            Passenger = passenger;
            passenger.transform.SetParent(transform.Find("Blocks/block.start/passenger"));
            passenger.transform.localPosition = Vector3.zero;
            passenger.transform.localRotation = Quaternion.identity;
        }

        public void Init()
        {
            spawns = GetComponentsInChildren<SpawnTraffic>();
            if (playerSpawn == null)
            {
                foreach (SpawnTraffic spawn in spawns)
                {
                    if (spawn.Team == 0)
                    {
                        playerSpawn = spawn;
                        break;
                    }
                }
            }
        }

        public void StartSpawn()
        {
            foreach (SpawnTraffic spawn in spawns)
            {
                if (spawn.Team == 1) spawn.Spawn();
            }
        }

        public void ResetSpawns()
        {
            foreach (SpawnTraffic spawn in spawns)
            {
                if (spawn.Team == 1) spawn.ResetSpawn();
            }
        }

        public void DeleteCrashes()
        {
            foreach (SpawnTraffic spawn in spawns)
            {
                if (spawn.Team == 1) spawn.DeleteCrashes();
            }
        }

        public void StartGame(ReferenceRewardUniversal referenceRewardUniversal)
        {
            started = true;
            reward = referenceRewardUniversal;
        }

        public void EndGame()
        {

        }
    }
}
