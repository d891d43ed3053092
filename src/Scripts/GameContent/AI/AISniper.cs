/*
 * An AI subclass whose constructor only passes its GameObject to the base.
 */
using UnityEngine;

namespace CyreLor.BOTS
{
    public class AISniperDuel : AI
    {
        public AISniperDuel(GameObject gameObject) : base(gameObject)
        {

        }
    }
}
