/*
 * A pickup object in the world. DropItem stores a copy of an item and replicates it to the other
 * clients in the room. Update keeps the object in the player's nearby-object list while it lies
 * within minDistance. Use walks the player to the object and then adds the item to the inventory,
 * destroying the object once the item is added. In a Photon room the destroy is sent as an RPC to
 * the view's owner, which calls PhotonNetwork.Destroy.
 */
using UnityEngine;

public class ContainerItem : Photon.MonoBehaviour, IUsable
{
    public FastItem item = new FastItem();
    private Outline outline;
    bool visible;
    public bool CombineWithOther { get; set; }

    public float minDistance = 3.0F;
    bool added;
    public void DropItem(FastItem item)
    {
        this.item = item.Clone();
        // Until visible is set, FindPlayer returns at once, so the object isn't added to the
        // player's nearby objects.
        visible = true;
        if (PhotonNetwork.inRoom)
        {
            photonView.RPC("_DropItem", PhotonTargets.Others, Core.ToByteArray(item));
        }
    }

    [PunRPC]
    public void _DropItem(byte[] bytes)
    {
        item = Core.FromByteArray<FastItem>(bytes);
        GetComponent<Rigidbody>().isKinematic = false;
        visible = true;
    }

    public void Awake()
    {
        outline = GetComponent<Outline>();
    }
    public void Show(bool value)
    {
        if (outline != null)
        {
            outline.enabled = value;
        }
    }

    public void Use()
    {
        Core.player.SetMoveTarget(transform, 1, GradItem);
    }

    public void GradItem()
    {
        // The added flag stops a repeated callback from adding the same item again before the
        // destroy takes effect.
        if (added)
        {
            return;
        }
        if (Core.pis.inventory.AddItem(item, true))
        {
            added = true;
            Core.pis.countItems++;
            DestroyItem();
        }
    }

    public void Update()
    {
        FindPlayer();
    }

    public void FindPlayer()
    {
        if (Core.player == null)
        {
            return;
        }
        if (!visible)
        {
            return;
        }
        if ((Core.player.transform.position - transform.position).magnitude <= minDistance)
        {
            Core.player.AddObjects(gameObject);
        }
        else
        {
            Core.player.RemoveObjects(gameObject);
        }
    }

    public void DestroyItem()
    {
        if (PhotonNetwork.inRoom)
        {
            photonView.RPC("_DestroyMaster", photonView.owner);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    [PunRPC]
    public void _DestroyMaster()
    {
        PhotonNetwork.Destroy(gameObject);
    }
}
