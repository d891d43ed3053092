using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Отметка предмета, с которым можно взаимодействовать.
    /// </summary>
    public class InteractiveItemController : MonoBehaviour
    {
    }
}
