/*
 * Moves one vehicle, either the player's or traffic, along a Way's waypoints. Init reads speed,
 * acceleration and reduction from settings. SetWay or Revive places the vehicle on a waypoint
 * through ResetWay, and StartGame enables movement. Afterwards Update changes the player's speed
 * from held touch or mouse input, and FixedUpdate steers toward the next waypoint and sets the
 * rigidbody velocity. Reaching a Stop waypoint picks up the level's passenger, and passing the
 * last waypoint ends the way successfully. A trigger overlap with a "Collider"-tagged object pays
 * a near-miss reward, while a collision with one ends the way as a crash. The player's travelled
 * distance is mirrored into the scores resource.
 */
using CyreLor.ATTRIBUTES;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor.TRAFFIC
{
	public class VehicleTraffic : MonoBehaviourBase
	{
		[SerializeField]
		private Settings settings;

		[SerializeField]
		private Rigidbody rigidbody;

		[SerializeField]
		private Clamper speed;

		[SerializeField]
		private Clamper acceleration;

		[SerializeField]
		private Clamper reduction;

		[SerializeField]
		private float rotationSpeed = 8f;

		[SerializeField]
		private float pointDistance = 2f;

		[SerializeField]
		private Way way;

		[SerializeField]
		private Waypoint nextWaypoint;

		[SerializeField]
		private Waypoint lastWaypoint;

		[SerializeField]
		private Collider crashCollider;

		[SerializeField]
		private Transform modelParent;

		[SerializeField]
		private GameObject model;

		[SerializeField]
		private ReferenceGetter scores;

		[SerializeField]
		private ReferenceGetter bestScores;

		[SerializeField]
		private float minSpeed = 3f;

		/// <summary>
		/// One key is picked at random for each near-miss announcement and passed through
		/// Translate.
		/// </summary>
		[SerializeField]
		private List<string> nearMissKeys = new List<string>() { "label_near_miss_0" };

		[SerializeField, EffectSelector]
		private int effectPassenger = -1;

		[SerializeField, EffectSelector]
		private int effectMoney = -1;

		/// <summary>
		/// Seconds a skidmark copy stays attached to the model before it is detached into the
		/// world.
		/// </summary>
		[SerializeField]
		private float skidmarksTime = 0.5f;

		[SerializeField]
		private SoundSettingsSimple soundSettings;

		[SerializeField]
		private SoundEventsContainerMono soundContainer;

		[SerializeField]
		private bool canMove;

		[SerializeField]
		private bool isMe;

		/// <summary>
		/// Template child found on the current model; copies of it are shown, never the template
		/// itself.
		/// </summary>
		private Transform skidmarks;

		private GameObject passenger;

		private Coroutine passengerCoroutine;

		/// <summary>
		/// Only wheels flagged Forward, which Move turns toward the next waypoint.
		/// </summary>
		private List<WheelVisual> wheels = new List<WheelVisual>();

		private DataUnitsTraffic dataUnits;

		/// <summary>
		/// Colliders that already paid a near miss since the last ResetWay, so passing one twice
		/// pays once.
		/// </summary>
		private List<Collider> missed = new List<Collider>();

		private Transform moneyEffect;

		/// <summary>
		/// Straight-line distance from the starting waypoint to the final one, fixed in ResetWay.
		/// currentDistance is the same measure from the vehicle's position, updated each physics
		/// step.
		/// </summary>
		private float fullDistance;

		private float currentDistance;

		/// <summary>
		/// Accumulated travelled distance. For the player it starts from the stored score, so a new
		/// way continues the count; Crash sets it back to 0.
		/// </summary>
		private double moveDistance;

		private int nextWaypointIndex;

		/// <summary>
		/// Position at the previous physics step. ResetWay sets it after teleporting, so the jump
		/// is not counted as travel.
		/// </summary>
		private Vector3 oldPosition;

		public System.Action<VehicleTraffic, bool> OnEndMove { get; set; }

		public System.Action<float> OnMove { get; set; }

		/// <summary>
		/// For example, with fullDistance 200 and currentDistance 50 this gives 0.75; being farther
		/// away than at the start clamps to 0.
		/// </summary>
		public float DistancePercent => Mathf.Clamp01(1f - currentDistance / fullDistance);
		public bool IsCrashed { get; set; }
		public bool CanRotate { get; set; } = true;
		public CameraSystemTraffic Camera { get; set; }
		public LevelTraffic LevelTraffic { get; set; }
		public bool KinematicOnCrash { get; set; }
		public bool IsMe
		{
			get => isMe;
			set
			{
				isMe = value;
			}
		}

		public bool CanMove
		{
			get => canMove;
			set
			{
				canMove = value;
			}
		}

		public bool InputOn { get; set; }

		/// <summary>
		/// Sets the speed floor the player falls back to when input is released, and lets Move and
		/// Accelerate run.
		/// </summary>
		public void StartGame()
		{
			InputOn = true;
			speed.min = minSpeed;
			CanMove = true;
		}

		public void Revive()
		{
			// The body is kinematic while the vehicle is teleported and turned, so physics does
			// not push it during the move.
			rigidbody.isKinematic = true;
			StartGame();
			// Resumes from the waypoint GetNear returns for the current position, taking its Index
			// so that later waypoints follow in order.
			nextWaypoint = way.GetNear(this.transform.position);
			nextWaypointIndex = nextWaypoint.Index;
			this.transform.rotation = nextWaypoint.transform.rotation;
			ResetWay();
			rigidbody.isKinematic = false;
		}

		public void SetPosition(Vector3 pos)
		{
			// Casts down from 5 units above pos over 100 units on the Default and Bridge layers,
			// then places the vehicle 0.05 above the hit; without a hit, pos is used unchanged.
			// For pos at height 0 over ground at 0.3, the ray starts at 5 and the vehicle ends at
			// 0.35.
			if (Physics.Raycast(pos + Vector3.up * 5f, Vector3.down, out var hitInfo, 100f, LayerMask.GetMask("Default", "Bridge")))
			{
				pos = hitInfo.point + Vector3.up * 0.05f;
			}
			this.transform.position = pos;
		}

		public void ResetWay()
		{
			rigidbody.isKinematic = false;
			SetPosition(nextWaypoint.Position);
			// The final waypoint of the way, used for fullDistance and DistancePercent.
			lastWaypoint = way.Waypoints[way.Waypoints.Length - 1];
			fullDistance = Vector3.Distance(lastWaypoint.Position, nextWaypoint.Position);
			oldPosition = this.transform.position;
			if (IsMe)
			{
				moveDistance = scores.GetData<DataResource>().Value;
				dataUnits = ExtensionsBase.GetDatas<DataUnitsTraffic>(ReferenceType.Units);
				// Removing before adding leaves a single OnChangeUnits handler however often
				// ResetWay runs. The direct call then applies the selected unit's model.
				dataUnits.OnChangedCollection = (Action)Delegate.Remove(dataUnits.OnChangedCollection, new Action(OnChangeUnits));
				dataUnits.OnChangedCollection = (Action)Delegate.Combine(dataUnits.OnChangedCollection, new Action(OnChangeUnits));
				OnChangeUnits();
			}

			// A passenger picked up earlier is destroyed, so the next Stop waypoint can pick one
			// up again.
			if (passenger != null)
			{
				Destroy(passenger);
				passenger = null;
			}

			IsCrashed = false;
			missed.Clear();
		}

		private void OnChangeUnits()
		{
			if (dataUnits == null)
			{
				dataUnits = ExtensionsBase.GetDatas<DataUnitsTraffic>(ReferenceType.Units);
			}
			// With no selected unit, the current model is kept.
			if (dataUnits.Current == null) return;

			Debug.LogWarningFormat("{0} set current: {1}", name.FormatString("color:cyan"), dataUnits.Current.ReferenceId.FormatString("color:yellow"));

			// Loads the prefab named by the unit's reference and installs a fresh instance through
			// SetModel.
			GameObject model = this.ResourcesLoader.Load<GameObject>(dataUnits.Current.Reference.Prefab);
			SetModel(Instantiate(model));
		}

		private void OnDestroy()
		{
			// Detaches from the shared unit data, so its changes no longer call into this
			// destroyed vehicle.
			if (dataUnits != null)
			{
				dataUnits.OnChangedCollection = (Action)Delegate.Remove(dataUnits.OnChangedCollection, new Action(OnChangeUnits));

			}
		}

		public void SetWay(Way way)
		{
			this.way = way;
			// Starts a new way from its first waypoint.
			this.nextWaypoint = way.Waypoints[0];
			this.nextWaypointIndex = 0;
			ResetWay();
		}

		public void SetSpeed(Clamper speed)
		{
			this.speed = speed;
		}

		public void SetModel(GameObject model)
		{
			if (model == null) return;
			// The previous model goes back to the pool under its name. The whole vehicle is
			// deactivated during the swap and reactivated once the new model is parented.
			if (this.model != null)
			{
				Pool.PutIntoPool<GameObject>(this.model.name, this.model);
				gameObject.SetActive(false);
			}

			this.model = model;

			model.transform.SetParent(modelParent);
			gameObject.SetActive(true);
			model.transform.localPosition = Vector3.zero;
			model.transform.localRotation = Quaternion.identity;
			// Player and traffic get different layers; the shadow quad, when present, is moved to
			// the Garage layer afterwards.
			gameObject.SetLayer(IsMe ? LayerMask.NameToLayer("VehiclePlayer") : LayerMask.NameToLayer("VehicleOther"));

			Transform shadow = model.transform.Find("shadow_quad_5m");
			if (shadow != null)
			{
				shadow.gameObject.SetLayer(LayerMask.NameToLayer("Garage"));
			}

			// May be null when the model has no such child, in which case DrawSkidmarks does
			// nothing.
			skidmarks = model.transform.Find("skidmarks");

			wheels.Clear();
			var allWheels = model.GetComponentsInChildren<WheelVisual>();
			foreach (var w in allWheels)
			{
				if (w.Forward)
				{
					wheels.Add(w);
				}
			}
		}

		public void Init(bool isMe)
		{
			IsMe = isMe;

			this.speed = settings[SettingName.Speed];
			this.acceleration = settings[SettingName.Accelerate];
			this.reduction = settings[SettingName.Reduction];

			// Traffic vehicles accept movement at once, while the player waits for StartGame to
			// turn InputOn on.
			InputOn = !isMe;

			if (!IsMe)
			{
				// Setting min and current to Max keeps traffic at top speed, as Accelerate adjusts
				// only the player's speed. Rotation is frozen so collisions cannot turn the body.
				speed.min = speed.Max;
				speed.current = speed.Max;
				rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
			}
			else
			{
				rigidbody.constraints = RigidbodyConstraints.None;
				speed.Reset();
				// The player's Camera must be assigned before this call.
				scores.GetData<DataResource>().Set(Math.Round(moveDistance));

				Camera.StartZoom();

				Camera.SetTarget(transform);
				Camera.SetTargetPosition();
			}
		}

		private void Update()
		{
			Accelerate();
		}

		private void Accelerate()
		{
			// Only the player's speed changes here.
			if (CanMove == false) return;

			if (IsMe)
			{
				bool input = (Input.touchCount > 0) || Input.GetMouseButton(0);

				if (input && InputOn)
				{
					if (speed.current < speed.Max)
					{
						// Speed rises by acceleration times frame time: for example, acceleration
						// 10 at 0.02 s per frame adds 0.2. An overshoot past Max calls Refresh.
						speed.current += acceleration.current * Time.deltaTime;

						if (speed.current > speed.Max)
						{
							speed.Refresh();
						}
					}
				}
				else
				{
					// Without input, or while InputOn is off, speed falls at reduction per second
					// toward min, and an undershoot calls Reset.
					if (speed.current > speed.min)
					{
						speed.current -= reduction.current * Time.deltaTime;

						if (speed.current < speed.min)
						{
							speed.Reset();
						}
					}
				}

				// Skidmarks and the stop sound fire only on the frame the input is released after
				// being held.
				if (oldInput && input == false)
				{
					DrawSkidmarks();
				}
				oldInput = input;
			}
		}

		private bool oldInput;

		private void DrawSkidmarks()
		{
			if (skidmarks == null)
				return;
			StartCoroutine(Skidmarks(skidmarksTime));
			soundSettings.Play(EffectTarget.Stop, transform.position);
		}

		private System.Collections.IEnumerator Skidmarks(float time)
		{
			// The copy is parented next to the template, so it follows the model until time
			// elapses.
			var tranformSkidmarks = Instantiate(skidmarks);
			tranformSkidmarks.SetParent(skidmarks.parent);
			tranformSkidmarks.localPosition = Vector3.zero;
			tranformSkidmarks.localRotation = Quaternion.identity;
			tranformSkidmarks.gameObject.SetActive(true);
			yield return new WaitForSeconds(time);
			// The copy can be gone by then if its parent was destroyed. Otherwise it is detached
			// so it stays in the world, and DestroyByTimer destroys it after 5 seconds.
			if (tranformSkidmarks != null)
			{
				tranformSkidmarks.SetParent(null);
				tranformSkidmarks.gameObject.AddComponent<DestroyByTimer>().timer = 5f;
			}
		}

		private void FixedUpdate()
		{
			Move();
		}

		private void Move()
		{
			if (way == null)
				return;
			if (nextWaypoint == null)
				return;
			// Skips the player's steering and velocity updates before StartGame and after EndWay,
			// since both set InputOn.
			if (IsMe && InputOn == false)
			{
				return;
			}

			Vector3 direction = nextWaypoint.Position - this.transform.position;
			// Flattened so that height differences between vehicle and waypoint do not tilt the
			// steering or rotation.
			direction.y = 0f;
			foreach (var w in wheels)
			{
				w.SetAngle(transform.forward.AngleSigned(direction, transform.up), Time.fixedDeltaTime);
			}
			if (CanRotate)
			{
				// The body is turned only when moving faster than 1 unit per second.
				if (rigidbody.velocity.magnitude > 1f)
				{
					this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * rotationSpeed);
				}
			}

			currentDistance = Vector3.Distance(transform.position, lastWaypoint.Position);
			if (OnMove != null) OnMove.Invoke(DistancePercent);

			// A waypoint counts as reached within pointDistance. With 5 waypoints, reaching index
			// 4 raises the index to 5, which is past the last, so the way ends successfully.
			if (Vector3.Distance(transform.position, nextWaypoint.Position) < pointDistance)
			{
				if (nextWaypoint.Type == WaypointType.Stop)
				{
					SetPassenger();
				}
				nextWaypointIndex++;
				if (way.Waypoints.Length - 1 < nextWaypointIndex)
				{
					EndWay(true);
				}
				else
				{
					nextWaypoint = way.Waypoints[nextWaypointIndex];
				}
			}

			if (CanMove)
			{
				// Velocity follows the vehicle's flattened facing, not the waypoint direction, so
				// steering happens only through the rotation above.
				Vector3 v = transform.forward;
				v.y = 0f;
				rigidbody.velocity = v * speed.current;
			}

			// Travel is measured from the actual position change, so pushes and collisions count
			// as well.
			moveDistance += Vector3.Distance(oldPosition, transform.position);
			oldPosition = transform.position;
			if (IsMe)
			{
				scores.GetData<DataResource>().Set(Math.Round(moveDistance));
				// The player is snapped to 0.05 above the Default layer each step; unlike in
				// SetPosition, this ray ignores Bridge.
				if (Physics.Raycast(transform.position + Vector3.up * 5f, Vector3.down, out var hitInfo, 100f, LayerMask.GetMask("Default")))
				{
					transform.position = hitInfo.point + Vector3.up * 0.05f;
				}
			}
		}

		private void OnDrawGizmos()
		{
			if (nextWaypoint != null)
			{
				Gizmos.DrawWireSphere(nextWaypoint.Position, 0.5f);
			}
		}

		private void EndWay(bool result)
		{
			// The reward effect, skidmarks and long vibration play only when the player finishes
			// successfully.
			if (result && IsMe)
			{
				Camera.SetZoom(true);
				moneyEffect = ExtensionsBase.Instance<IEffects>(StaticType.Effects).Play(effectMoney, transform.position, transform.rotation);
				moneyEffect.SetParent(transform);
				moneyEffect.localRotation = Quaternion.identity;
				DrawSkidmarks();
				this.VibrationSystem.Vibrate(300);
			}
			// Turning InputOn off halts the player's Move. OnEndMove listeners receive true from a
			// finished way and false from a crash.
			InputOn = false;

			if (OnEndMove != null) OnEndMove.Invoke(this, result);
		}

		private void OnTriggerEnter(Collider collider)
		{
			// Each collider pays once, only "Collider"-tagged objects count, only the player is
			// rewarded, and nothing is paid after a crash.
			if (missed.Contains(collider)) return;
			if (collider.CompareTag("Collider") == false) return;
			if (IsMe == false) return;
			if (IsCrashed) return;

			// Shows the rounded near-miss amount with a random translated label, pays the reward
			// once and remembers the collider.
			Debug.LogWarningFormat(collider, "{0} On Trigger Enter: {1}", name.Color(Color.cyan), collider.name.Color(Color.red));

			((ISubscriber)UI).Reaction(Message.Annoncement, Math.Round(LevelTraffic.RewardNearMiss.GetAmount(Payer, 1L)), nearMissKeys.RandomElement().Translate(), transform);
			LevelTraffic.RewardNearMiss.Pay(Payer, null, 1L);
			missed.Add(collider);
			this.VibrationSystem.Vibrate(45);

			// The horn sound depends on whether the other vehicle is marked as a train.
			if (collider.GetComponentInParent<VehicleTraffic>().IsTrain)
			{
				if (soundContainer != null)
				{
					soundContainer.Play("horn_train", transform.position);
				}
			}
			else
			{
				if (soundContainer != null)
				{
					soundContainer.Play("horn_car", transform.position);
				}
			}
		}
		/// <summary>
		/// Read from the other vehicle in OnTriggerEnter to choose the horn sound.
		/// </summary>
		public bool IsTrain { get; set; }
		private void OnCollisionEnter(Collision collision)
		{
			CheckCollider(collision.collider);
		}

		private void CheckCollider(Collider collider)
		{
			// Any vehicle, traffic included, ends its way as failed, stops driving and crashes on
			// hitting a "Collider"-tagged object.
			if (collider.CompareTag("Collider"))
			{
				if (IsMe)
				{
					Debug.LogWarningFormat(collider, "{0} On Collision Enter: {1}", name.Color(Color.cyan), collider.name.Color(Color.red));
				}

				EndWay(false);
				CanMove = false;
				Crash();
			}
		}

		public void Crash()
		{
			moveDistance = 0;
			IsCrashed = true;

			if (IsMe)
			{
				// The best score only grows: it takes the current score when that is higher, and
				// then the current score is cleared.
				if (bestScores.GetData<DataResource>().Value < scores.GetData<DataResource>().Value)
				{
					bestScores.GetData<DataResource>().Set(scores.GetData<DataResource>().Value);
				}
				scores.GetData<DataResource>().Set(0);
				soundSettings.Play(EffectTarget.Hit, transform.position);
				this.VibrationSystem.Vibrate(300);
			}
			else
			{
				// Traffic vehicles move to the ParallelWorld layer after half a second.
				StartCoroutine(ParallelWorld());
			}

			// KinematicOnCrash decides whether the body stays under physics after a crash.
			rigidbody.isKinematic = KinematicOnCrash;
		}

		private System.Collections.IEnumerator ParallelWorld()
		{
			yield return new WaitForSeconds(0.5f);
			gameObject.SetLayer(LayerMask.NameToLayer("ParallelWorld"));
		}

		private void SetPassenger()
		{
			// Only one pickup runs at a time, and none once a passenger is held; ResetWay clears
			// the held passenger.
			if (passengerCoroutine != null)
			{
				return;
			}
			if (passenger == null)
			{
				passengerCoroutine = StartCoroutine(PassengerMove(this.LevelTraffic.Passenger));
			}
		}

		private IEnumerator PassengerMove(GameObject passenger)
		{
			if (passenger == null)
			{
				yield break;
			}
			// Keeps Move and Accelerate from driving while the passenger walks over.
			this.CanMove = false;
			passenger.GetComponent<Animator>().SetBool("move", true);
			DrawSkidmarks();
			while (Vector3.Distance(this.transform.position, passenger.transform.position) > 1f)
			{
				// Each frame the passenger is interpolated toward the vehicle by Slerp with
				// deltaTime as the factor, until it is within 1 unit.
				passenger.transform.position = Vector3.Slerp(passenger.transform.position, this.transform.position, Time.deltaTime);
				yield return null;
			}
			// The passenger is kept hidden, not destroyed, until ResetWay.
			this.passenger = passenger;
			this.passenger.SetActive(false);

			soundContainer.Play("passenger", this.transform.position);

			Camera.SetTarget(transform);
			Camera.SetZoom(false);
			// Driving resumes from the speed that Reset gives, and the handle is cleared so the
			// next Stop waypoint can start another pickup.
			speed.Reset();
			this.CanMove = true;
			this.passengerCoroutine = null;
			this.VibrationSystem.Vibrate(75);

			var effect = ExtensionsBase.Instance<IEffects>(StaticType.Effects).Play(effectPassenger, transform.position, transform.rotation);
			effect.SetParent(transform);
			effect.localRotation = Quaternion.identity;
		}
	}
}
