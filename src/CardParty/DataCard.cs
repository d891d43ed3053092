/*
 * A card record layered on Data: construction caches a boolean color from the referenced card's
 * suit, and only isOpen among the state flags is added to the base dictionary round trip.
 */
using System.Collections.Generic;

namespace CyreLor
{
    public class DataCard : Data
    {
        public bool isOpen { get; private set; }
        public bool inHouse { get; private set; }
        public bool inDeck { get; private set; }
        public bool isOnTop { get; private set; }
        public int numberInColmn { get; private set; }
        public bool color;

        public bool Color { get => color; }

        public DataCard(string id, IReference reference) : base(id, reference)
        {
            // Suits 0 and 1 give true and higher suits give false; the cast expects the reference
            // to be a ReferenceCard.
            color = ((ReferenceCard)Reference).Suit < 2;
        }

        public DataCard(Dictionary<string, object> data) : base(data)
        {
            color = ((ReferenceCard)Reference).Suit < 2;
        }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            isOpen = data.Extract<bool>("isOpen");
        }

        public override Dictionary<string, object> Serialize()
        {
            var data = base.Serialize();
            data["isOpen"] = isOpen;
            return data;
        }
    }
}
