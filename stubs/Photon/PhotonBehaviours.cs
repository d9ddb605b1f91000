// Stands in for Photon PUN's Photon.MonoBehaviour and Photon.PunBehaviour base classes.
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get
            {
                return GetComponent<PhotonView>();
            }
        }
    }

    /// <summary>
    /// PUN's callbacks as virtual methods. PhotonNetwork raises them by name (see PhotonNetwork.SendMonoMessage),
    /// so a subclass that overrides one gets it like any other component with a method of that name.
    /// </summary>
    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToMaster()
        {
        }

        public virtual void OnDisconnectedFromPhoton()
        {
        }

        public virtual void OnJoinedLobby()
        {
        }

        public virtual void OnJoinedRoom()
        {
        }
    }
}
