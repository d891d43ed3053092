/*
 * Serializable rate-us helper whose Init accepts a payer and does nothing.
 */
namespace CyreLor.UI
{
    using CyreLor;
    using UnityEngine;

    [System.Serializable]
    public class RateUsHelperHero : RateUsHelperBase
    {
        public override void Init(IPayer payer)
        {
           
        }
    }
}
