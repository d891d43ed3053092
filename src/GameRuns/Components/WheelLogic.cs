/*
 * Empty component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace CyreLor
{
    public class WheelLogic : MonoBehaviour
    {
    }
}
