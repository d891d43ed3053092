/*
 * Declares the reward contract and RewardsInterval. RewardsInterval holds up to four ranks, filled
 * in a fixed order, and reports their levels as a Vector4.
 */
using CyreLor.ATTRIBUTES;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace CyreLor
{
    public partial interface IRewards
	{
		bool IsRewarded { get; }

        void Init();
		bool Reward(bool force = false);

		IPrice CalculateRewardPrice();
	}

	public class RewardsInterval
	{
		public IRank startRank;
		public IRank firstStepRank;
		public IRank secondStepRank;
		public IRank thirdStepRank;

		/// <summary>
		/// Fills the first empty slot in the order start, first, second, third. It returns true
		/// while later slots remain. It returns false once it fills the third step or finds all
		/// four full, so a caller can keep feeding ranks until false.
		/// </summary>
		public bool FillRank(IRank rank)
		{
			if (startRank == null)
			{
				startRank = rank;
				return true;
			}

			if (firstStepRank == null)
			{
				firstStepRank = rank;
				return true;
			}

			if (secondStepRank == null)
			{
				secondStepRank = rank;
				return true;
			}

			if (thirdStepRank == null)
			{
				thirdStepRank = rank;
				return false;
			}

			return false;
		}

		/// <summary>
		/// Missing ranks read as 0. For example, start at level 3 and first at level 5 give (3, 5,
		/// 0, 0).
		/// </summary>
		public Vector4 GetLevels()
		{
			var levels = new Vector4(0, 0, 0, 0);
			if (startRank != null)
			{
				levels.x = startRank.Level;
			}

			if (firstStepRank != null)
			{
				levels.y = firstStepRank.Level;
			}

			if (secondStepRank != null)
			{
				levels.z = secondStepRank.Level;
			}

			if (thirdStepRank != null)
			{
				levels.w = thirdStepRank.Level;
			}

			return levels;
		}
	}
}
