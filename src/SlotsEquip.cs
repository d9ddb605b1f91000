/*
 * One slot in an equipment grid. SetEquipItem fills in the name, description and sprite, and shows
 * a status bar for clothing and weapons. An empty item resets the slot. Update shows the empty
 * label while the slot is free, and for static slots shows the pressed sprite while the toggle is
 * on. Click forwards to the equipment view, by id for static slots and by item otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotsEquip : EquipItem
{
    public int id;
    public bool staticEquip;
    public Text empty;
    public Text Name;
    public GridInfoItem Info;

    void Update()
    {
        empty.gameObject.SetActive(free);

        if (staticEquip)
        {
            if (tg.isOn)
            {
                alloment.sprite = press;
                if (!alloment.gameObject.activeSelf)
                    alloment.gameObject.SetActive(true);
            }
            else
            if (alloment.gameObject.activeSelf)
                alloment.gameObject.SetActive(false);
        }
    }

    public override void SetEquipItem(FastItem item)
    {
        if (item.Equals(FastItem.none))
        {
            Name.text = string.Empty;
            Info.SetInfoItem(null);
            free = true;
            barStatus.gameObject.SetActive(false);
            imagebg.gameObject.SetActive(false);
            this.item = FastItem.none;
            // Also fetches the Toggle if it is unassigned, so the checks in Click and Tap can see
            // it.
            if(tg == null)
                tg = GetComponent<Toggle>();
        }
        else
        {
            ItemObject itm = item.GetItem();
            Name.text = itm.Name;
            Info.SetInfoItem(itm.GetDescription());
            this.item = item;
            free = false;

            // Only clothing and weapons show wear. A max of int.MaxValue is treated as no wear and
            // shows a full bar.
            if (itm.type == TypeItem.clothes || itm.type == TypeItem.weapon)
            {
                barStatus.gameObject.SetActive(true);
                if (item.GetItem().statusCount.max == int.MaxValue)
                    barStatus.fillAmount = 1;
                else
                    barStatus.fillAmount = item.status / item.GetItem().statusCount.max;
            }
            else
            {
                barStatus.gameObject.SetActive(false);
            }
            imagebg.gameObject.SetActive(true);
            image.sprite = itm.sprite;
        }
    }

    public override void Click()
    {
        // Ignores clicks from a toggle turning off and clicks on the item already selected in the
        // grid.
        if(tg != null && !tg.isOn)
            return;

        if(GridSlotsSystem.curentItem == this)
            return;

        if (staticEquip)
            Core.hud.inventory.GetComponent<MenuGame>().getEquipment().SetEquip(id);
        else
            Core.hud.inventory.GetComponent<MenuGame>().getEquipment().SetSlot(item);
    }

    public void Tap()
    {
        if (tg != null && !tg.isOn)
            return;
        Core.sound.AudioTap(); 
    }

    /// <summary>
    /// Double-click has no effect on this slot.
    /// </summary>
    public override void DoubleClick()
    {
    }


}
