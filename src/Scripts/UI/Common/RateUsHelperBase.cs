/*
 * Decides whether to queue the rate-us page. It reads a stored flag and queues the page only when
 * that flag is false and a time requirement passes for the payer.
 */
namespace CyreLor.UI
{
    using CyreLor;
    using CyreLor.ATTRIBUTES;
    using UnityEngine;

    public class RateUsHelperBase
    {
        [SerializeField]
        [ReferenceSelector(ReferenceType.Bools)]
        private string rateUsKey = "bools.rateUs";

        [SerializeField]
        private RequirementTimeResource refRateUsTime;

        private DataBool dataRateUs;

        public virtual void Init(IPayer payer)
        {
            dataRateUs = ExtensionsBase.GetData<DataBool>(ReferenceType.Bools, this.rateUsKey);

            if (!dataRateUs.Value && refRateUsTime.Check(payer))
            {
                ExtensionsBase.Instance<IEventsQueue>(StaticType.EventsQueue).AddToQueue(StaticType.UI, Message.RequestPage, true, Page.RateUs);
                // Updating the requirement after queuing applies it against this payer for later
                // checks.
                refRateUsTime.Update(payer);
            }
        }
    }
}
