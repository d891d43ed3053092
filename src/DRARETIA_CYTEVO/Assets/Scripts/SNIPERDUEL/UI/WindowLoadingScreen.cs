/*
 * Reacts to a loaded profile by requesting Page.Base and then, one frame later, Page.Login. The
 * second request runs in a coroutine started through the ICoroutines instance rather than through
 * this component.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using CyreLor.UI;
using UnityEngine;
using CyreLor;

namespace CyreLor.SNIPERDUEL
{
    public class WindowLoadingScreen : Window
    {
        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            if (message == Message.ProfileLoaded)
            {
                Event(Message.RequestPage, Page.Base);
                Instance<ICoroutines>(StaticType.Coroutines).StartStaticCoroutine(this, Wait());
            }
            
        }

        private IEnumerator Wait()
        {
            yield return new WaitForEndOfFrame();
            Event(Message.RequestPage, Page.Login);
        }
    }
}
