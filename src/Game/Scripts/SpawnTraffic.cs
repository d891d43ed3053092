/*
 * Spawns vehicles along a Way in timed waves and recycles them through a local pool. Spawn starts
 * one coroutine that emits count vehicles per cycle for a set number of cycles, with random delays
 * drawn from Clamper ranges. Each vehicle reports back through OnEndWay: a finished run returns it
 * to the pool and starts a new wave once none are left, while a crash keeps it on screen and stops
 * spawning. ResetSpawn and DeleteCrashes clear the scene and refill the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.TRAFFIC
{
	public class SpawnTraffic : Spawn
	{
		[SerializeField]
		private int count = 1;

		[SerializeField]
		private Clamper spawnDelay = new Clamper(1.5f, 1.5f, 1.5f);

		[SerializeField]
		private Way way;

		[SerializeField]
		private float probability = 1f;

		[SerializeField]
		private Clamper speed = new Clamper(7f, 10f, 10f);

		[SerializeField]
		private int cycles = 1;

		[SerializeField]
		private Clamper cycleDelay = new Clamper(3f, 3f, 3f);

		[SerializeField]
		private Clamper startDelay = new Clamper(0f, 0f, 0f);

		[SerializeField]
		private GameObject[] randomModels;

		[SerializeField]
		private bool canRotation;

		[SerializeField]
		private bool spawnOnStart;

		[SerializeField]
		private bool kinematicOnCrash;

		[SerializeField]
		private GameObject[] signalGameObjects;

		private List<VehicleTraffic> spawned;

		private List<VehicleTraffic> crashed = new List<VehicleTraffic>();

		private List<VehicleTraffic> poolTraffic = new List<VehicleTraffic>();

		private VehicleTraffic player;

		private GameControllerTraffic GameControllerTraffic => ExtensionsBase.Instance<GameControllerTraffic>(StaticType.GameManager);
		public Way Way => this.way;

		/// <summary>
		/// A true result means the vehicle finished its way. A false result means it crashed.
		/// </summary>
		private void OnEndWay(VehicleTraffic vehicleTraffic, bool result)
		{
			if (result)
			{
				spawned.Remove(vehicleTraffic);
				PutIntoPool(vehicleTraffic);
				// A new wave starts only after the last vehicle of the current one has finished.
				if (spawned.Count == 0)
				{
					Spawn();
				}
			}
			else
			{
				crashed.Add(vehicleTraffic);
				vehicleTraffic.Crash();
				// This also stops TrafficCoroutine without clearing spawnCoroutine. Spawn stays
				// blocked until ResetSpawn clears that handle.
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

		public void DeleteCrashes()
		{
			// Only entries that still exist and are still crashed go back to the pool. The list is
			// cleared whatever happens.
			foreach (VehicleTraffic item in crashed)
			{
				if (item != null && item.IsCrashed)
				{
					spawned.Remove(item);
					PutIntoPool(item);
				}
			}
			crashed.Clear();
		}

		private void PutIntoPool(VehicleTraffic vehicle)
		{
			poolTraffic.Add(vehicle);
			vehicle.gameObject.SetActive(value: false);
		}

		public void ResetSpawn()
		{
			DeleteCrashes();
			if (spawnCoroutine != null)
			{
				StopCoroutine(spawnCoroutine);
				spawnCoroutine = null;
			}
			if (spawned != null)
			{
				foreach (var item in spawned)
				{
					PutIntoPool(item);
				}
				spawned.Clear();
			}
			Spawn();
		}
		private Coroutine spawnCoroutine;

		public void Spawn()
		{
			// Only one wave coroutine runs at a time, so repeated calls while a wave is active are
			// ignored.
			if (spawnCoroutine != null) return;

			if (GameControllerTraffic != null)
			{
				player = GameControllerTraffic.Vehicle;
			}
			// One random speed is drawn per wave and shared by every vehicle in that wave.
			speed.current = speed.RandomValue();
			spawnCoroutine = StartCoroutine(TrafficCoroutine());
		}

		private IEnumerator TrafficCoroutine()
		{
			// The coroutine waits one frame before the list is created and the first delay starts.
			yield return null;
			if (spawned == null)
			{
				spawned = new List<VehicleTraffic>();
			}

			yield return new WaitForSeconds(this.startDelay.RandomValue());

			// For example, count 2 and cycles 3 spawn six vehicles, with spawnDelay after each
			// vehicle. Because cycles is above 1, cycleDelay also follows each cycle, including
			// the last.
			for (int j = 0; j < cycles; j++)
			{
				for (int i = 0; i < count; i++)
				{
					VehicleTraffic item = Spawn(way);
					spawned.Add(item);
					yield return new WaitForSeconds(this.spawnDelay.RandomValue());
				}
				if (cycles > 1)
				{
					yield return new WaitForSeconds(this.cycleDelay.RandomValue());
				}
			}

			spawnCoroutine = null;
		}

		private VehicleTraffic GetVehicle()
		{
			// The pool is taken from the end, last in first out. Entries whose objects have been
			// destroyed compare equal to null and are dropped. A new instance is fetched only when
			// the pool runs out.
			while (poolTraffic.Count > 0)
			{
				int last = poolTraffic.Count - 1;
				VehicleTraffic pooled = poolTraffic[last];
				poolTraffic.RemoveAt(last);
				if (pooled != null)
				{
					pooled.gameObject.SetActive(value: true);
					return pooled;
				}
			}
			return Pool.Get<VehicleTraffic>("vehicle_logic", "Prefabs/Vehicles/vehicles.logic");
		}

		private VehicleTraffic Spawn(Way way)
		{
			VehicleTraffic vehicleTraffic = this.GetVehicle();
			vehicleTraffic.Init(false);
			vehicleTraffic.SetSpeed(this.speed);
			vehicleTraffic.KinematicOnCrash = kinematicOnCrash;
			if (randomModels.Length != 0)
			{
				GameObject original = randomModels.RandomElement();
				GameObject model = Pool.Get<GameObject>(original.name, original);
				vehicleTraffic.SetModel(model);

			}
			SetWay(vehicleTraffic, way);
			vehicleTraffic.CanRotate = this.canRotation;
			// The handler is removed before it is added, so a vehicle reused from the pool holds
			// OnEndWay only once.
			vehicleTraffic.OnEndMove = (Action<VehicleTraffic, bool>)Delegate.Combine(Delegate.Remove(vehicleTraffic.OnEndMove, new Action<VehicleTraffic, bool>(OnEndWay)), new Action<VehicleTraffic, bool>(OnEndWay));

			// Vehicles are flagged as trains when even the slowest speed in the range is above 25.
			vehicleTraffic.IsTrain = speed.min > 25f;

			if (signalGameObjects != null)
			{
				foreach (var g in signalGameObjects)
				{
					if (g == null)
					{
						Debug.LogError("SignalGameObject is null!!!", this);
						continue;
					}
					var signal = g.GetComponent<SignalLogic>();
					// Signals play only when a player vehicle was found at Spawn time.
					if (signal != null && player != null)
					{
						signal.Play(player.transform);
					}
				}
			}
			return vehicleTraffic;
		}

		private void SetWay(VehicleTraffic vehicleTraffic, Way way)
		{
			vehicleTraffic.SetWay(way);
			vehicleTraffic.transform.rotation = transform.rotation;
			vehicleTraffic.CanMove = true;
		}

		private void OnDestroy()
		{
			if (spawned != null)
			{
				foreach (VehicleTraffic item in spawned)
				{
					if (item != null)
					{
						PutIntoPool(item);
					}
				}
				spawned.Clear();
				spawned = null;
			}
		}
	}
}
