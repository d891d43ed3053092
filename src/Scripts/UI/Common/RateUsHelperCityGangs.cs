/*
 * A rate-us helper that runs the base check only when a stored daily win counter exists and is
 * above zero.
 */
namespace CyreLor.UI
{
    using CyreLor;
    using CyreLor.ATTRIBUTES;
    using UnityEngine;

    [System.Serializable]
    public class RateUsHelperCityGangs : RateUsHelperBase
    {
        [SerializeField]
        private string dataWinDailyId = "longs.wins.daily";

        private DataLong dataWinDaily;

        public override void Init(IPayer payer)
        {
            Debug.Log("Init in CityGangs");
            dataWinDaily = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, dataWinDailyId);
            // A missing counter counts as no wins, so nothing is requested.
            if (dataWinDaily != null && dataWinDaily.Value > 0)
            {
                base.Init(payer);
            }
        }
    }
}
