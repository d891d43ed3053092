/*
 * Main camera contract: the Unity Camera, its effects object with the zoom FOV, and the follow
 * target.
 */
using UnityEngine;

namespace CyreLor
{
    public interface IMainCamera
    {
        Camera Camera { get; }

        ICameraEffecter Effecter { get; }

        /// <summary>За кем следит камера.</summary>
        void SetTarget(Transform target);
    }
}
