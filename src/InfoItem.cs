/*
 * Detail panel for one selected item, opened by setInfoItem with the item and its source
 * inventory. That inventory decides the shown price and whether Sell or Buy is offered. Buy, Sell,
 * DeleteItem, Use and Split change the inventories or coins and refresh the menus through
 * Core.hud. In most cases they end with Close, which clears the item, the inventory and the grid
 * selection and hides the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InfoItem : MonoBehaviour
{
    public FastItem item;
    public Text Name;
    public Text info;
    public GridInfoItem gridInfoItem;
    public Image ico;
    public Text weigth;
    public Image status;
    public GameObject useBtn;
    public GameObject splitBtn;
    public GameObject sellBtn;
    public GameObject buyBtn;
    public Text price;

    BaseInventory inv;

    public void setInfoItem(FastItem item, BaseInventory inv)
    {
        // An empty item leaves the panel unchanged.
        if (item.Equals(FastItem.none))
            return;
        AdsManager.Instance.playNativeAds(null, "", AdsManager.NATIVE_TYPE_INDEX.NATIVE_INDEX1);
        this.inv = inv;
        this.item = item;

        ItemObject io = item.GetItem();
        Name.text = io.Name;
        info.text = io.Description;
        ico.sprite = io.sprite;
        weigth.text = io.weigth + "kg";

        gridInfoItem.SetInfoItem(io.GetDescription());

        if (io.type != TypeItem.food && io.type != TypeItem.health && io.type != TypeItem.coin && io.type != TypeItem.defibrillator)
        {
            status.gameObject.SetActive(true);
            if (item.GetItem().statusCount.max == int.MaxValue)
                status.fillAmount = 1;
            else
                status.fillAmount = (item.status / item.GetItem().statusCount.max);
        }
        else
            status.gameObject.SetActive(false);

        if (useBtn != null)
            useBtn.SetActive(true);

        // Split is offered only for stackable items with more than one in the stack.
        if (io.combine && item.count > 1)
        {
            if (splitBtn != null)
                splitBtn.SetActive(true);
        }
        else
        {
            if (splitBtn != null)
                splitBtn.SetActive(false);
        }

        gameObject.SetActive(true);
        if (price != null)
        {
            // The player's items are priced at price times count, scaled by status percent, then
            // halved. For example, price 40, count 3 and status 50 give 60 and then 30. Items from
            // other inventories show price times count.
            if (inv.GetType() == typeof(PlayerInventory))
            {
                int p = (int)(io.price * item.count * item.status / 100);
                p = p / 2;
                price.text = Convert.ToString(p);

            }
            else
                price.text = Convert.ToString(io.price * item.count);

        }
        if (sellBtn != null && buyBtn != null)
            if (inv.GetType() == typeof(PlayerInventory))
            {
                sellBtn.SetActive(true);
                buyBtn.SetActive(false);
            }
            else
            {
                sellBtn.SetActive(false);
                buyBtn.SetActive(true);
            }
    }

    public void Close()
    {
        GridSlotsSystem.curentItem = null;
        item = null;
        inv = null;
        gameObject.SetActive(false);
    }

    public void Buy()
    {
        // Because && short-circuits, AddItem runs only once the coins suffice. If either check
        // fails, an alarm sounds and the panel stays open.
        if (Core.pis.coins.Value >= item.GetItem().price * item.count && Core.pis.inventory.AddItem(item, true))
        {
            Core.sound.AudioTap();

            Core.pis.coins -= item.GetItem().price * item.count;

            inv.DeleteItem(item);

            Core.hud.inventory.GetComponent<MenuGame>().getShop().UpdateShop();
            Close();
        }
        else { Core.sound.AudioAlarm(); }
    }

    public void Sell()
    {
        Core.sound.AudioTap();


        // This matches the shown half price; the sold item then moves into the shop's inventory.
        int p = (int)(item.GetItem().price * item.count * item.status / 100);
        p = p / 2;
        Core.pis.coins += p;
        inv.DeleteItem(item);
        Core.hud.inventory.GetComponent<MenuGame>().getShop().shopInv.AddItem(item, true);
        Core.hud.inventory.GetComponent<MenuGame>().getShop().UpdateShop();

        Close();
    }

    public void DeleteItem()
    {
        Core.sound.AudioTap();

        // The item is dropped unless it is in the equipment, is a backpack, and the carried weight
        // exceeds _defoltWeight. A dropped item leaves the inventory and equipment and is spawned
        // one unit up and one unit in front of the player.
        if (!((PlayerInventory)inv).ContainerEquipment(item) || item.type != (int)TypeItem.clothes || item.GetItem().typeClothes != TypeClothes.backpack || Core.pis.inventory.Weigth() <= Core.pis.inventory._defoltWeight)
        {
            inv.DeleteItem(item);
            ((PlayerInventory)inv).DeleteEquipment(item);
            Core.hud.inventory.GetComponent<MenuGame>().menu[1].GetComponent<InventoryMenu>().UpdateInventory();
            InventoryScript.Instantiate(item, Core.player.transform.position + Vector3.up + Core.player.transform.forward, Quaternion.identity);
        }
        Close();
    }

    public void Use()
    {
        bool keepOpen = false;
        Core.sound.AudioTap();

        Core.pis.inventory.UseItem(item, true);
        Core.hud.inventory.GetComponent<MenuGame>().getEquipment().UpdateEquipItem();
        Core.hud.inventory.GetComponent<MenuGame>().getInventory().UpdateInventory();

        // Food and health stacks lose one per use, and the last one is removed. While some remain,
        // the panel stays open. When jewAbility is on, the method returns first and leaves the
        // stack and the panel as they are.
        if (item.type == (int)TypeItem.food || item.type == (int)TypeItem.health)
        {
            if (Core.pis.jewAbility.GetValue())
            {
                return;
            }

            if (item.count == 1)
            {
                inv.DeleteItem(item);
                Core.hud.inventory.GetComponent<MenuGame>().menu[1].GetComponent<InventoryMenu>().UpdateInventory();
            }
            else
            {
                item.count--;
                keepOpen = true;
                Core.hud.inventory.GetComponent<MenuGame>().menu[1].GetComponent<InventoryMenu>().UpdateInventory();
            }
        }
        if (!keepOpen)
            Close();
    }

    public void Split()
    {
        Core.sound.AudioTap();

        if (item.count == 1)
        {
            Close();
            return;
        }
        // Count 5 gives first 2, and the new item gets 3. The original shrinks only if the
        // inventory accepts the new item.
        int first = item.count / 2;
        Debug.Log(item.count + " " + first);
        FastItem newItem = item.CloneWithOtherId();

        newItem.count = item.count - first;

        if (inv.AddItem(newItem, false))
            item.count = first;
        Core.hud.inventory.GetComponent<MenuGame>().menu[1].GetComponent<InventoryMenu>().UpdateInventory();
        Close();
    }

}
