/*
 * Sets up one road level: it gathers its spawn points, picks the player's spawn, starts the team 1
 * spawns, can build a strip of random blocks and holds the passenger and the run's reward. Start
 * calls Init before StartSpawn because StartSpawn walks the spawns array that Init may fill.
 */
using System;
using UnityEngine;

namespace CyreLor.ROADRESQUE
{
    public class LevelResque: MonoBehaviourBase
    {
        [SerializeField] private SpawnResque[] spawns;
        [SerializeField] private SpawnResque playerSpawn;

        [SerializeField] private Clamper timer = new Clamper(0, 0.1f, 0.1f);
        [SerializeField] private ReferenceRewardUniversal reward;
        [SerializeField] private bool started = false;

        [SerializeField] private GameObject[] blocks5m;   
        [SerializeField] private GameObject[] blocks6m;   
        [SerializeField] private GameObject[] blocks7m;   
        [SerializeField] private GameObject[] blocks8m;   
        [SerializeField] private GameObject[] blocks9m;   
        [SerializeField] private GameObject[] blocksRoads;

        [SerializeField] private int blocksCount = 5;

        private ReferenceRewardUniversal rewardNearMiss;
        public ReferenceRewardUniversal RewardNearMiss
        {
            get
            {
                // Built on first read as a copy of reward and then cached, so a later StartGame
                // that replaces reward leaves it unchanged. The inner RewardNearMiss read already
                // returns the clone, so an amount of 250 becomes 25, and 45 gives 4.5, which
                // Math.Round's default to-even rounding turns into 4.
                if (rewardNearMiss == null)
                {
                    rewardNearMiss = reward.Clone();
                    rewardNearMiss.Amount = Math.Round(RewardNearMiss.Amount * 0.1);
                }
                return rewardNearMiss;
            }
        }

        public GameObject Passenger { get; set; }

        public SpawnResque PlayerSpawn => playerSpawn;

        private void Start()
        {
            Init();
            StartSpawn();
        }

        public void Generate(int startCount = 5)
        {
            // Adds blocksCount pairs of children, a random blocks5m prefab then a random
            // blocksRoads prefab, so the default of 5 gives 10 objects.
            for (int i = 0; i < blocksCount; i++)
            {
                Instantiate(blocks5m.RandomElement(), transform);
                Instantiate(blocksRoads.RandomElement(), transform);
            }
        }

        public void CreatePassenger(GameObject passenger)
        {
            // Only one passenger is kept, so the previous one is destroyed first.
            if (Passenger != null)
            {
                Destroy(Passenger);
            }
            Passenger = passenger;
            passenger.transform.SetParent(transform.Find("Blocks/block.start/passenger"));
            // Zeroing the local pose after parenting snaps the passenger onto the anchor under the
            // start block.
            passenger.transform.localPosition = Vector3.zero;
            passenger.transform.localRotation = Quaternion.identity;
        }

        public void Init()
        {
            // Falls back to every SpawnResque in the children when none were assigned.
            if (spawns == null || spawns.Length == 0)
            {
                spawns = GetComponentsInChildren<SpawnResque>();
            }
            if (playerSpawn == null)
            {
                // The first spawn with Team 0 becomes the player spawn; if there is none,
                // PlayerSpawn stays null.
                foreach (var spawn in spawns)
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
            foreach (var spawn in spawns)
            {
                if (spawn.Team != 1)
                {
                    continue;
                }
                spawn.Spawn();
            }
        }
        public void ResetSpawns()
        {
            foreach (var spawn in spawns)
            {
                if (spawn.Team != 1)
                {
                    continue;
                }
                spawn.ResetSpawn();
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
