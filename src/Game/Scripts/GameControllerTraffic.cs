/*
 * Drives one traffic run through UI messages. On Page.Base a coroutine waits one frame, rebuilds
 * the level if the current level data changed, adds a random passenger, creates the player's
 * vehicle once and places it on the level's player spawn. On Page.GameMode a normal start resets
 * near misses and hands the level a cloned reward, while a revive clears crashes and revives the
 * vehicle. When the vehicle's OnEndMove fires, it stops the car and requests Page.Result with the
 * level data or Page.Fail with the share of the way covered.
 */
using System.Collections;
using UnityEngine;

namespace CyreLor.TRAFFIC
{
	/// <summary>
	/// Контроллер игры трафика: готовит уровень и машину игрока (Page.Base), старт и возрождение (Page.GameMode),
	/// конец пути — Page.Result, авария — Page.Fail с пройденной долей пути.
	/// </summary>
	public class GameControllerTraffic : StaticBehaviour
	{
		[SerializeField]
		private LevelTraffic currentLevel;

		[SerializeField]
		private VehicleTraffic vehicle;

		[SerializeField]
		private string vehiclePrefab = "Prefabs/Vehicles/vehicles.logic";

		[SerializeField]
		private GameObject[] passengers = new GameObject[0];

		[SerializeField]
		private InterstialAdsHelper interstialAdsHelper;

		private DataLevels dataLevels;

		private DataLevel currentDataLevel;

		private CameraSystemTraffic cameraSystem;

		/// <summary>
		/// Non-null while BeginCoroutine runs; StartGame and ToBattle do nothing until it is
		/// cleared, so a run never starts on a half-built level.
		/// </summary>
		private Coroutine begin;

		public override StaticType StaticType => StaticType.GameManager;

		public VehicleTraffic Vehicle => vehicle;

		/// <summary>Близкие проезды текущей поездки (о каждом машина сообщает UI).</summary>
		public int NearMisses { get; private set; }

		public override void Reaction(Message message, params object[] parameters)
		{
			base.Reaction(message, parameters);

			switch (message)
			{
				case Message.ToBattle:
					if (vehicle != null && currentLevel != null && begin == null)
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
					}
					break;
				case Message.Annoncement:
					// Incremented on each Annoncement message and reset only when a new,
					// non-revive run starts.
					NearMisses++;
					break;
				case Message.ToHangar:
					// Shows an interstitial only when the bool parameter is false and the level
					// counter is above 10, e.g. 11 or more; dataLevels is assigned only in
					// PrepareToStartGame.
					if (!parameters.Get<bool>(0) && dataLevels.Current > 10)
					{
						interstialAdsHelper.ShowADS();
					}
					break;
			}
		}

		private void Start()
		{
			UI.AddSubscriber(this);
			cameraSystem = StaticType.MainCamera.Instance<CameraSystemTraffic>();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			UI.RemoveSubscriber(this);

			if (vehicle != null)
			{
				vehicle.OnEndMove -= OnEndMove;
			}
		}

		private void PrepareToStartGame()
		{
			if (dataLevels == null)
			{
				dataLevels = ReferenceType.Scenes.GetDatas<DataLevels>();
			}
			if (begin == null)
			{
				begin = StartCoroutine(BeginCoroutine());
			}
		}

		private IEnumerator BeginCoroutine()
		{
			yield return null;

			// Reference comparison: the level prefab is rebuilt only when the current level data
			// object changes, so replaying the same level keeps its instance.
			if (currentDataLevel != dataLevels.CurrentLevel)
			{
				currentDataLevel = dataLevels.CurrentLevel;
				if (currentLevel != null)
				{
					Destroy(currentLevel.gameObject);
				}
				LevelTraffic level = ResourcesLoader.Load<LevelTraffic>(currentDataLevel.Reference.Prefab);
				if (level == null)
				{
					Debug.LogErrorFormat("Prefab of {0} is NULL: {1}", currentDataLevel.ReferenceId, currentDataLevel.Reference.Prefab);
					// Clearing begin lets the next Page.Base retry the setup.
					begin = null;
					yield break;
				}
				currentLevel = Instantiate(level);
				currentLevel.Init();
			}

			if (passengers.Length > 0)
			{
				currentLevel.CreatePassenger(Instantiate(passengers.RandomElement()));
			}

			if (vehicle == null)
			{
				vehicle = Instantiate(ResourcesLoader.Load<VehicleTraffic>(vehiclePrefab));
				vehicle.name = "[Player]";
				vehicle.IsMe = true;
				vehicle.OnEndMove += OnEndMove;
			}
			// Re-wired on every setup, because the level instance may have been replaced above.
			vehicle.Camera = cameraSystem;
			vehicle.LevelTraffic = currentLevel;
			vehicle.SetWay(currentLevel.PlayerSpawn.Way);
			vehicle.transform.rotation = currentLevel.PlayerSpawn.transform.rotation;
			vehicle.Init(true);
			currentLevel.ResetSpawns(); // когда машина уже есть: сигналы спавнов играют для неё
			UI.Reaction(Message.UnitInstantiated, vehicle);

			begin = null;
		}

		private void StartGame(bool revive)
		{
			if (begin != null)
			{
				return;
			}
			if (revive)
			{
				currentLevel.DeleteCrashes();
				vehicle.Revive();
				return;
			}
			NearMisses = 0;
			vehicle.StartGame();
			currentLevel.StartGame(currentDataLevel.Reference.Reward.Clone());
		}

		private void OnEndMove(VehicleTraffic vehicle, bool result)
		{
			vehicle.CanMove = false;
			if (result)
			{
				UI.Reaction(Message.RequestPage, Page.Result, currentDataLevel);
			}
			else
			{
				UI.Reaction(Message.RequestPage, Page.Fail, vehicle.DistancePercent);
			}
		}
	}
}
