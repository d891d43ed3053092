/*
 * Moves the camera object to a given world position.
 */
using UnityEngine;

namespace CyreLor
{
    public class CameraSystemSplat : MonoBehaviour
    {
        public void SetPosition(Vector3 position)
        {
            this.transform.position = position;
        }
    }
}
