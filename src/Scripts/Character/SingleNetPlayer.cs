using Photon.Pun;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Игрок одиночной игры (без сети): без объекта синхронизации, весь просчёт на этом устройстве;
    /// свой ли он - решает управление персонажем (IUnitController.IsMine).
    /// </summary>
    public class SingleNetPlayer : MonoBehaviour, INetPlayer
    {
        private IUnitController controller;

        public PhotonView Sync => null;

        public int TeamID { get; set; }

        public bool IsMine
        {
            get
            {
                if (controller == null)
                {
                    controller = GetComponent<IUnitController>();
                }

                return controller != null && controller.IsMine;
            }
        }

        public bool IsLocal => true;
    }
}
