/*
 * Character component that joins the subscriber messaging with a Description tied to the
 * GameObject name. Its Reaction, Start and Update bodies are empty, so it reacts to nothing.
 */
using UnityEngine;

namespace CyreLor
{
    public class CharacterInput : MonoBehaviour, ISubscriber
    {
        public string Description
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public void Reaction(Message type, params object[] parameters)
        {
        }

        private void Start()
        {
        }

        private void Update()
        {
        }
    }
}
