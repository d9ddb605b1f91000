/*
 * Mirrors a BaseInventory on the same object across a Photon room. Adds and removes go out as RPCs
 * to every client, including the sender, so each copy applies the change through the same handler.
 * OnPhotonSerializeView streams the whole item list from the writing side, and readers replace
 * their list with it. Outside a room, calls act on the local inventory directly. typeNetwork
 * records whether this client is master (0) or not (1).
 */
using UnityEngine;

public class InventoryNetwork : Photon.MonoBehaviour
{
    public bool NetworkObject;

    public byte typeNetwork;
    public BaseInventory inventory;

    [System.Serializable]
    public class ListItmes
    {
        public System.Collections.Generic.List<FastItem> items;

        public ListItmes(System.Collections.Generic.List<FastItem> items)
        {
            this.items = items;
        }
    }

    public void Start()
    {
        inventory = GetComponent<BaseInventory>();

        if (NetworkObject)
            if (PhotonNetwork.inRoom)
            {
                if (PhotonNetwork.isMasterClient)
                {
                    typeNetwork = 0;
                }
                else
                {
                    typeNetwork = 1;
                }
            }
    }

    /// <summary>
    /// This is recomputed every frame because the master role can pass to another client during the
    /// room, and Start alone would leave a stale value.
    /// </summary>
    public void Update()
    {
        if (NetworkObject)
        if (PhotonNetwork.inRoom)
        {
            if (PhotonNetwork.isMasterClient)
            {
                typeNetwork = 0;
            }
            else
            {
                typeNetwork = 1;

            }

        }
    }

    /// <summary>
    /// This is sent only to other clients, so the local copy stays visible; nothing happens outside
    /// a room.
    /// </summary>
    public void SetBusy(bool value)
    {
        if (PhotonNetwork.inRoom)
            photonView.RPC("_SetBusy", PhotonTargets.Others, value);
    }

    [PunRPC]
    public void _SetBusy(bool value)
    {
        (inventory as ObjectInventory).visible = !value;
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The list is wrapped in ListItmes so it crosses Core's byte conversion as one object; the
        // reading side overwrites its items with the received list.
        if (stream.isWriting)
        {
            stream.SendNext(Core.ToByteArray(new ListItmes(inventory.items)));
        }
        else
        {
            inventory.items = Core.FromByteArray<ListItmes>((byte[])stream.ReceiveNext()).items;
        }
    }

    public void AddItem(FastItem item, bool combine = true)
    {
        if (!PhotonNetwork.inRoom) { inventory.AddItem(item, combine); return; }
        // Targeting All instead of calling inventory.AddItem here keeps the sender from applying
        // the item twice.
        photonView.RPC("_AddItem", PhotonTargets.All, Core.ToByteArray(item), combine);
    }

    [PunRPC]
    public void _AddItem(byte[] bytes, bool combine)
    {
        FastItem item = Core.FromByteArray<FastItem>(bytes);
        inventory.AddItem(item, combine);
    }

    public void RemoveItem(FastItem item)
    {
        if (!PhotonNetwork.inRoom) { inventory.DeleteItem(item); return; }
        photonView.RPC("_RemoveItem", PhotonTargets.All, Core.ToByteArray(item));
    }

    [PunRPC]
    public void _RemoveItem(byte[] bytes)
    {
        FastItem item = Core.FromByteArray<FastItem>(bytes);
        inventory.DeleteItem(item);
    }
}
