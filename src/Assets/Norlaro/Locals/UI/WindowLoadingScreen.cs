/*
 * Once the profile has loaded, this window requests the Base page, after the base Window has
 * handled the message.
 */
using CyreLor;
using UnityEngine;
using CyreLor.ATTRIBUTES;
using CyreLor.UI;

namespace CyreLor.CRAFT
{
    public class WindowLoadingScreen : Window
    {
       

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            switch (message)
            {
                case Message.ProfileLoaded:
                    Event(Message.RequestPage, Page.Base);
                    break;
            }
        }
    }
}
