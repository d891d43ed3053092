using System.Collections;
using UnityEngine;

namespace CyreLor.TRAFFIC
{
	/// <summary>
	/// Камера трафика: следует за машиной игрока, отдаляется и приближается (зум по оси Z камеры).
	/// </summary>
	public class CameraSystemTraffic : StaticBehaviour, IMainCamera
	{
		[SerializeField]
		private Camera camera;

		[SerializeField]
		private Transform target;

		[SerializeField]
		private float speed = 10f;

		[SerializeField]
		private float offset = 3f;

		[SerializeField]
		private float zoomZ = -10f;

		[SerializeField]
		private float zoomTime = 3f;

		private Coroutine zoomCoroutine;

		public override StaticType StaticType => StaticType.MainCamera;

		public Camera Camera => camera;

		public ICameraEffecter Effecter => null;

		public void SetTarget(Transform target)
		{
			this.target = target;
		}

		/// <summary>
		/// Сразу ставит камеру к цели, без плавного следования.
		/// </summary>
		public void SetTargetPosition()
		{
			transform.position = TargetPosition;
		}

		/// <summary>
		/// Камера отдалена на старте.
		/// </summary>
		public void StartZoom()
		{
			if (zoomCoroutine != null)
			{
				StopCoroutine(zoomCoroutine);
				zoomCoroutine = null;
			}
			camera.transform.localPosition = new Vector3(0f, 0f, zoomZ);
		}

		/// <summary>
		/// reverse = false: приблизить (от zoomZ к 0), reverse = true: отдалить (от 0 к zoomZ).
		/// </summary>
		public void SetZoom(bool reverse)
		{
			if (zoomCoroutine != null)
			{
				StopCoroutine(zoomCoroutine);
			}
			zoomCoroutine = StartCoroutine(ZoomCoroutine(zoomTime, reverse));
		}

		private IEnumerator ZoomCoroutine(float time, bool reverse)
		{
			float startTime = time;
			Vector3 position = new Vector3(0f, 0f, 0f);
			while (time > 0f)
			{
				time -= Time.deltaTime;
				float k = Mathf.Clamp01(time / startTime);
				position.z = (reverse ? 1f - k : k) * zoomZ;
				camera.transform.localPosition = position;
				yield return null;
			}
			zoomCoroutine = null;
		}

		private Vector3 TargetPosition => target.position + target.forward * offset;

		private void LateUpdate()
		{
			if (target == null)
			{
				return;
			}
			transform.position = Vector3.Lerp(transform.position, TargetPosition, Time.deltaTime * speed);
		}
	}
}
