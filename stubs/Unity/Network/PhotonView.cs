// Stand-in for Photon PUN's PhotonView (Photon.Pun): the network id of an object. No network here.
using UnityEngine;

namespace Photon.Pun
{
    public class PhotonView : MonoBehaviour
    {
        public int ViewID { get; set; }
    }
}
