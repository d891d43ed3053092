using Photon.Pun;

namespace CyreLor
{
    /// <summary>
    /// Сетевой игрок: его объект синхронизации, команда и чей он.
    /// </summary>
    public interface INetPlayer
    {
        /// <summary>
        /// Photon view through which this player's state is synchronised across the room.
        /// </summary>
        PhotonView Sync { get; }

        int TeamID { get; }

        /// <summary>Игрок этого устройства.</summary>
        bool IsMine { get; }

        /// <summary>Объект просчитывается на этом устройстве (свой игрок или бот).</summary>
        bool IsLocal { get; }
    }
}
