/*
 * Drives a round in response to UI messages. It builds the level from the profile's current level
 * data, creates or reuses the player vehicle, and starts or revives play. The vehicle's
 * end-of-move result becomes a result page or a fail page. Setup runs in a coroutine whose handle
 * also acts as a busy flag, so starting play and new setups are refused until it finishes. Level
 * data, the level and the player object persist between rounds, and the level is rebuilt only when
 * the current level changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.ROADRESQUE
{
    public class GameControllerResque : StaticBehaviour
    {
        public override StaticType StaticType => StaticType.GameManager;

        [SerializeField] private LevelResque currentLevel;

        DataLevel currentDataLevel;
        DataLevels dataLevels;

        public UnitResque Unit { get; set; }
        [SerializeField] private UnitResque currentUnit;

        CameraSystemResque cameraSystem;

        [SerializeField] private InterstialAdsHelper interstialAdsHelper;

        [SerializeField] private GameObject[] buildings;
        [SerializeField] private GameObject[] passengers;

        [SerializeField] private Material levelMaterial;
        [SerializeField] private List<Texture> levelTextures;
        [SerializeField] private List<Color> levelColors;

        private Coroutine begin;
        bool prepared = false;

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            switch (message)
            {
                // Asks for the game mode page only once a level and a player exist and no setup is
                // in progress.
                case Message.ToBattle:
                    if (currentUnit != null && currentLevel != null && begin == null)
                    {
                        UI.Reaction(Message.RequestPage, Page.GameMode);
                    }
                    break;
                case Message.SetPage:
                    switch (parameters.Get<Page>(0))
                    {
                        case Page.Base:
                            PrepareToStartGame();
                            break;
                        case Page.GameMode:
                            StartGame(parameters.Get<bool>(0));
                            break;
                        default:
                            break;
                    }
                    break;
                case Message.ToHangar:
                    // Interstitials appear only past level ten: a Current of 11 shows one and 10
                    // does not; a true first parameter skips this check entirely.
                    if (!parameters.Get<bool>(0))
                    {
                        if (dataLevels.Current > 10)
                        {
                            interstialAdsHelper.ShowADS();
                        }

                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Refused while setup is running, because the unit and the level may not be wired yet.
        /// </summary>
        private void StartGame(bool revive)
        {
            if (begin != null)
            {
                return;
            }
            // A revive only restores the unit and returns early, so the level keeps its state and
            // is not restarted.
            if (revive)
            {
                currentUnit.Revive();
                return;
            }
            else
            {
                if (currentUnit != null)
                {
                    currentUnit.StartGame();
                }
            }
            if (currentLevel != null)
            {
                currentLevel.StartGame(currentDataLevel.Reference.Reward.Clone());
            }
        }

        /// <summary>
        /// The camera found among the children here is handed to the player unit during each setup.
        /// </summary>
        private void Start()
        {
            UI.AddSubscriber(this);
            cameraSystem = GetComponentInChildren<CameraSystemResque>();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            UI.RemoveSubscriber(this);

            // Each unsubscription mirrors a one-time subscription made when the object was first
            // fetched or created.
            if (dataLevels != null)
            {
                dataLevels.OnChangedCollection -= OnChangeLevels;
            }
            if (currentUnit != null)
            {
                currentUnit.OnEndMove -= OnEndMove;
            }
        }
        public void PrepareToStartGame()
        {
            Debug.LogWarning("PrepareToStartGame");
            // Level data is fetched and subscribed to only once; later calls reuse it.
            if (dataLevels == null)
            {
                dataLevels = ExtensionsBase.GetDatas<DataLevels>(ReferenceType.Scenes);
                dataLevels.OnChangedCollection += OnChangeLevels;
            }
            // A null current level means no level is left to play, so nothing is set up.
            if (dataLevels.CurrentLevel == null)
            {
                Debug.LogError("All levels complete!");
                return;
            }
            if (begin == null)
            {
                begin = StartCoroutine(BeginCoroutine());
            }
        }
        private void OnChangeLevels()
        {
        }
        IEnumerator BeginCoroutine()
        {
            yield return null;
            // The level object is rebuilt only when the profile's current level has changed;
            // replaying the same level reuses it and only adds a passenger and resets the spawns.
            if (currentDataLevel != dataLevels.CurrentLevel)
            {
                currentDataLevel = dataLevels.CurrentLevel;
                if (currentLevel != null)
                {
                    Destroy(currentLevel.gameObject);
                }
                string prefabPath = currentDataLevel.Reference.Prefab;
                var _level = ResourcesLoader.Load<LevelResque>(currentDataLevel.Reference.Prefab);
                if (_level == null)
                {
                    Debug.LogErrorFormat("Prefab of {0} is NULL: {1}", currentDataLevel.ReferenceId, prefabPath);
                    yield break;
                }
                currentLevel = Instantiate(_level);
                currentLevel.Generate(5);
                currentLevel.Init();
                // Integer Range excludes its upper bound, and the Count checks below cover empty
                // or shorter lists: with three textures and two colors, a roll of 2 changes the
                // texture but leaves the fog unchanged.
                var random = UnityEngine.Random.Range(0, levelTextures.Count);
                if (levelTextures.Count > random)
                {
                    levelMaterial.mainTexture = levelTextures[random];
                }
                if (levelColors.Count > random)
                {
                    RenderSettings.fogColor = levelColors[random];
                }
            }

            var prefab = passengers.RandomElement();
            currentLevel.CreatePassenger(Instantiate(prefab));
            currentLevel.ResetSpawns();
            yield return null;
            // The player vehicle is created and subscribed to once, then repositioned and rewired
            // for each round.
            if (currentUnit == null)
            {
                currentUnit = Instantiate(ResourcesLoader.Load<UnitResque>("Prefabs/Vehicles/vehicles.logic"));
                currentUnit.OnEndMove += OnEndMove;
            }
            currentUnit.Camera = cameraSystem;
            currentUnit.Level = currentLevel;
            currentUnit.name = "[Player]";
            // SetPosition snaps the unit onto the ground below the spawn point.
            currentUnit.SetPosition(currentLevel.PlayerSpawn.position);
            currentUnit.transform.rotation = currentLevel.PlayerSpawn.transform.rotation;
            currentUnit.Init(true);
            UI.Reaction(Message.UnitInstantiated, currentUnit);

            // Clearing the handle ends the busy state that blocks StartGame and further setups.
            begin = null;
        }

        /// <summary>
        /// Freezes the unit, then shows the result page with the level data on success, or the fail
        /// page with the share of distance covered.
        /// </summary>
        private void OnEndMove(UnitResque unit, bool result)
        {
            unit.CanMove = false;
            if (result == true)
            {
                UI.Reaction(Message.RequestPage, Page.Result, currentDataLevel);
            }
            else
            {
                UI.Reaction(Message.RequestPage, Page.Fail, unit.DistancePercent);
            }
        }
    }
}
