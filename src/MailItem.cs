/*
 * One mail row showing a FastItem with its sprite, name and count. Taking it moves a single unit
 * into the inventory and shrinks or frees the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailItem : MonoBehaviour
{
    public FastItem fastItem;
    private bool _free;
    /// <summary>
    /// Setting free hides the row, and clearing it shows the row; the object is touched only on a
    /// real change.
    /// </summary>
    public bool free
    {
        get
        {
            return _free;
        }
        set
        {
            if (value != _free)
            {
                _free = value;
                gameObject.SetActive(!value);
            }
        }
    }
    public Image spriteItem;
    public Text nameItem;
    public Text countItem;

    public void SetMailItem(FastItem fastItem)
    {
        if (fastItem == FastItem.none)
        {
            this.fastItem = fastItem;
            free = true;
            return;
        }
        this.fastItem = fastItem;
        free = false;
        var item = fastItem.GetItem();
        spriteItem.sprite = item.sprite;
        nameItem.text = item.Name;
        countItem.text = "x" + fastItem.count;
    }

    public void PickUp()
    {
        // Clones with a new id and count 1, so one unit is transferred and the mail entry keeps
        // its own count.
        var item = fastItem.CloneWithOtherId();
        item.count = 1;
        if (Core.pis.inventory.AddItem(item, true))
        {
            Core.sound.AudioTap();
            if (fastItem.count > 1)
            {
                // A count of 3 becomes 2, and the label shows "x2".
                fastItem.count--;
                countItem.text = "x" + fastItem.count;
            }
            else
            {
                // The last unit removes the entry from the player's mail and frees the row.
                Core.pis.mail.items.Remove(fastItem);
                fastItem = FastItem.none;
                free = true;
            }
        }
        else
        {
            Core.sound.AudioAlarm();
        }
    }
}
