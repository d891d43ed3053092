using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Выключает объекты, нужные только игроку этого устройства (камера, руки, звук), если игрок не свой (бот).
    /// </summary>
    public class NetObjectsDisabler : MonoBehaviour
    {
        [SerializeField] private GameObject[] mineOnly;

        public void Init()
        {
            bool mine = GetComponent<INetPlayer>().IsMine;
            for (int i = 0; i < mineOnly.Length; i++)
            {
                mineOnly[i].SetActive(mine);
            }
        }
    }
}
