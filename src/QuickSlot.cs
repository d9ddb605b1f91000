/*
 * HUD button that mirrors the item in the player's quick slot. PlayerInventory pushes the item in
 * through SetQuickSlot. Update listens for the QuickSlot input and refreshes the count text when
 * the item's count changes elsewhere. UseItem applies the item through the player's inventory
 * without a dialog, then spends one unit unless jewAbility is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickSlot : MonoBehaviour
{
    public FastItem fitem;
    public Image image;
    public Text count;
    /// <summary>
    /// Count last drawn; Update compares against it so the text is rewritten only on change.
    /// </summary>
    public int curentCount;
    
    public void SetQuickSlot(FastItem fitem)
    {
        if (!fitem.Equals(FastItem.none))
        {
            this.fitem = fitem;
            image.sprite = fitem.GetItem().sprite;
            curentCount = fitem.count;
            count.text = curentCount.ToString();
            gameObject.SetActive(true);
        }
        else
        {
            // An empty item hides the button but is still stored, so Update and UseItem treat the
            // slot as none.
            gameObject.SetActive(false);
            this.fitem = fitem;
        }
    }

    public void Update()
    {
        if(JoystickManager.GetPressDown("QuickSlot"))
            UseItem();
        if(!fitem.Equals(FastItem.none))
            if (curentCount != fitem.count)
                count.text = (curentCount = fitem.count).ToString();
    }

    public void UseItem()
    {
        if (fitem.Equals(FastItem.none))
            return;
        Core.pis.inventory.UseItem(fitem, false);
        // When this ability returns true, the item is used without being consumed.
        if (Core.pis.jewAbility.GetValue()) return;

        // The last unit is removed from both the item list and the equipment, which clears the
        // quick slot through the indexer, and the button is hidden. Otherwise the count drops by
        // one, e.g. 3 to 2.
        if (fitem.count == 1)
        {
            //update inventory
            Core.pis.inventory.DeleteItem(fitem);
            Core.pis.inventory.DeleteEquipment(fitem);
            gameObject.SetActive(false);
        }
        else
        {
            fitem.count--;
            count.text = fitem.count.ToString();
        }
    }

}
