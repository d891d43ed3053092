/*
 * Toggle group for one weapon slot: picking a toggle sends the configured message with the index
 * and slot, and HeroChase reloads the selection for the new hero.
 */
using System.Collections;
using UnityEngine;

namespace CyreLor.UI
{
    public class WeaponToggleContainer : ToggleContainer
    {
        [SerializeField] private WeaponSlot           slot;

        public override void Reaction(Message type, params object[] parameters)
        {
            if (type == Message.HeroChase && message == Message.WeaponChase)
            {
                StartCoroutine(WaitOneFrameAndSetHero(parameters.Get<int>(0)));
            }
        }
        
        private IEnumerator WaitOneFrameAndSetHero(int heroId)
        {
            // Waits to the end of the frame, then loads from a nested key: hero id, then slot,
            // then current.
            yield return new WaitForEndOfFrame();
            
            parameter = new SaveInt(SaveKey.Unit, heroId);
            parameter.SetDepth(new SaveInt(saveKey, (int)slot));
            parameter.SetDepth(new SaveInt(saveKey, current));
            Load();
        }

        protected override void SelectToggle(int index)
        {
            Event(message, index, slot);
        }
    }
}
