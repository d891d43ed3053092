/*
 * Runs the level flow for the splat game. Once the UI switches to the Base page, StartGame loads
 * the current level from the profile's level collection unless it is already loaded. A coroutine
 * then replaces the field prefab, links it back to this controller, calls Init, creates the unit
 * if there is none, starts the unit and moves the camera. The GameMode page switches unit input
 * on. FieldSplat calls EndGame when the level is cleared; this stops input and, a second later,
 * requests the Result page and sends a level_finish analytics event.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace CyreLor
{
    public class GameControllerSplat : StaticBehaviour
    {
        [SerializeField] private FieldSplat currentLevel;
        [SerializeField] private UnitSplat currentUnit;
        [SerializeField] private CameraSystemSplat cameraSystem;

        [SerializeField] private bool cheat = false;
        [SerializeField] private ReferenceGetter dataCheat;

        private DataLevel currentData;

        private DataLevels dataLevels;

        private void Start()
        {
            UI.AddSubscriber(this);
            if (cameraSystem == null)
            {
                cameraSystem = GetComponentInChildren<CameraSystemSplat>();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            UI.RemoveSubscriber(this);
            if (dataLevels != null)
            {
                dataLevels.OnChangedCollection -= OnChangeLevels;
            }
        }

        private void OnChangeLevels()
        {

        }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            switch (message)
            {
                case Message.SetPage:
                    switch (parameters.Get<Page>(0))
                    {
                        case Page.Base:
                            StartGame();
                            break;
                        case Page.GameMode:
                            if (currentUnit != null)
                            {
                                currentUnit.EnableInput(true);
                            }
                            break;
                    }
                    break;
                case Message.ProfileLoaded:
                    // When the profile loads, the serialized cheat flag is copied into the
                    // referenced bool data.
                    dataCheat.GetData<DataBool>().Set(cheat);
                    break;
            }
        }

        /// <summary>
        /// Input is disabled at once, so UnitSplat's running move coroutine stops after the current
        /// cell and plays the victory effects.
        /// </summary>
        public void EndGame()
        {
            currentUnit.EndGame();
            StartCoroutine(EndGameCoroutine());
        }
        private IEnumerator EndGameCoroutine()
        {
            yield return new WaitForSeconds(1f);
            UI.Reaction(Message.RequestPage, Page.Result);

            // The skin is always sent as "units.Bison", whichever unit is selected.
            var parameters = new Dictionary<string, object>();
            parameters["level"] = currentData.ReferenceId;
            parameters["skin"] = "units.Bison";
            parameters["time"] = currentData.Duration;
            ExtensionsBase.Instance<IAnalytics>(StaticType.Analytics).SendEvent("level_finish", parameters);
        }

        /// <summary>
        /// The reference comparison makes repeated Base page messages do nothing while the same
        /// level is current. A null current level means every level is done, and nothing gets
        /// loaded.
        /// </summary>
        public void StartGame()
        {
            Debug.LogError("StartGame");
            if (dataLevels == null)
            {
                dataLevels = ExtensionsBase.GetDatas<DataLevels>(ReferenceType.Scenes);
                dataLevels.OnChangedCollection += OnChangeLevels;
            }
            if (dataLevels.CurrentLevel == currentData)
            {
                return;
            }
            if (dataLevels.CurrentLevel == null)
            {
                Debug.LogError("All levels complete!");
                return;
            }
            currentData = dataLevels.CurrentLevel;
            StartCoroutine(BeginCoroutine());
        }
        private IEnumerator BeginCoroutine()
        {
            yield return null;
            if (currentLevel != null)
            {
                // The previous field instance is destroyed before the next level's prefab is
                // created, so only one field is active.
                Destroy(currentLevel.gameObject);
            }
            string prefabPath = currentData.Reference.Prefab;
            var lvlPrefab = ResourcesLoader.Load<FieldSplat>(currentData.Reference.Prefab);
            if (lvlPrefab == null)
            {
                Debug.LogErrorFormat("Prefab of {0} is NULL: {1}", currentData.ReferenceId, prefabPath);
                yield break;
            }
            currentLevel = Instantiate(lvlPrefab);
            // Must be set before any key cell changes, because FieldSplat.EndGame calls back
            // through this reference.
            currentLevel.GameController = this;
            currentLevel.Init();
            yield return null;
            if (currentUnit == null)
            {
                // The unit is created only once and then reused for every later level.
                currentUnit = Instantiate(ResourcesLoader.Load<UnitSplat>("Prefabs/Units/unit.logic"));
            }
            currentUnit.StartGame(currentLevel);
            // The camera position is read from the prefab's child transform, not from the instance
            // that was just created.
            if (lvlPrefab.CameraPosition != null)
            {
                cameraSystem.SetPosition(lvlPrefab.CameraPosition.position);
            }
        }
    }
}
