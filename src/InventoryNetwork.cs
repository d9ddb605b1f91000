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

    public void SetBusy(bool value)
    {
    }

    [PunRPC]
    public void _SetBusy(bool value)
    {
        (inventory as ObjectInventory).visible = !value;
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
    }

    public void AddItem(FastItem item, bool combine = true)
    {
    }

    [PunRPC]
    public void _AddItem(byte[] bytes, bool combine)
    {
        FastItem item = Core.FromByteArray<FastItem>(bytes);
        inventory.AddItem(item, combine);
    }

    public void RemoveItem(FastItem item)
    {
    }

    [PunRPC]
    public void _RemoveItem(byte[] bytes)
    {
        FastItem item = Core.FromByteArray<FastItem>(bytes);
        inventory.DeleteItem(item);
    }
}
