/*
 * Loads the object at the Resources path on Start and instantiates it as a child of point.
 */
using UnityEngine;

namespace CyreLor
{
    public class HandsController : MonoBehaviour
    {
        [SerializeField]
        string path = "Models/Hands/HandsMilitary";
        [SerializeField]
        Transform point;
        void Start()
        {
            Instantiate(Resources.Load(path), point);
        }

    }
}
