/*
 * A rate-us helper that runs the base check only when the current settings level is 5 or higher.
 */
namespace CyreLor.UI
{
    using CyreLor;
    using UnityEngine;

    [System.Serializable]
    public class RateUsHelperMergeGames : RateUsHelperBase
    {
        private ReferenceSettingsLevelHelper levelHelper;

        public override void Init(IPayer payer)
        {
            levelHelper = new ReferenceSettingsLevelHelper();

            if (levelHelper.CurrentSettings.Level >= 5)
            {
                base.Init(payer);
            }
        }
    }
}
