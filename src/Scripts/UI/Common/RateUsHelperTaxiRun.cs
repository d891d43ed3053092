/*
 * A rate-us helper that runs the base check only on the current scene level 10 and on each later
 * multiple of five.
 */
namespace CyreLor.UI
{
    using CyreLor;
    using UnityEngine;

    [System.Serializable]
    public class RateUsHelperTaxiRun : RateUsHelperBase
    {
        private DataLevels dataLevels;

        public override void Init(IPayer payer)
        {
            Debug.Log("Init in CityGangs");

            dataLevels = ExtensionsBase.GetDatas<DataLevels>(ReferenceType.Scenes);

            if (dataLevels.Current < 10)
            {
                return;
            }

            // With the check above, level 12 returns here, while levels 10, 15 and 20 go on to the
            // base check.
            if (dataLevels.Current % 5 != 0)
            {
                return;
            }

            base.Init(payer);
        }
    }
}
