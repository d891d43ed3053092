using UnityEngine;

namespace CyreLor
{
	/// <summary>
	/// Точка появления движущихся юнитов (машин, пешеходов); объекты берёт из пула.
	/// </summary>
	public abstract class Spawn : MonoBehaviourBase
	{
		[SerializeField]
		private int team;

		/// <summary>Команда точки: уровень выбирает по ней точку игрока (0) и точки, которые запускает.</summary>
		public int Team => team;

		public Vector3 position => transform.position;
	}
}
