/*
 * HUD weapon button with two roles. As attackBtn it shows the active weapon and hides its linked
 * switchSlot when both weapon slots are empty. As switchBth it shows the other weapon and switches
 * on click or on the SwitchWeapon input. Each frame it refreshes the image through SetWeaponSlot
 * and sets the status bar from the item's wear.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSlot : MonoBehaviour
{
    public enum TypeWeaponSlot
    {
        switchBth,
        attackBtn
    }
    public TypeWeaponSlot typeWeaponSlot;
    public FastItem item = FastItem.none;
    public Image itemImage;
    public Image barStatus;
    public Sprite defoltImage;

    public WeaponSlot switchSlot;

    void Update()
    {       
        //控制显示
        if (typeWeaponSlot == TypeWeaponSlot.attackBtn)
        {
            // The linked switch button stays visible while at least one weapon slot is filled.
            if (Core.pis.inventory[0].Equals(FastItem.none) && Core.pis.inventory[1].Equals(FastItem.none))
            {
                if (switchSlot.gameObject.activeSelf)
                    switchSlot.gameObject.SetActive(false);
            }
            else
                if (!switchSlot.gameObject.activeSelf)
                switchSlot.gameObject.SetActive(true);
        }

        //单独更新此方法
        switch (typeWeaponSlot)
        {
            case TypeWeaponSlot.attackBtn:
                SetWeaponSlot(Core.pis.inventory.GetCurentWeapon());
                break;
            case TypeWeaponSlot.switchBth:
                SetWeaponSlot(Core.pis.inventory.GetUnCurentWeapon());
                if (JoystickManager.GetPressDown("SwitchWeapon"))
                    Click();
                break;
        }
        //更新状态
        if (!item.Equals(FastItem.none))
        {
            if (barStatus != null)
            {
                if(item.GetItem().statusCount.max == int.MaxValue)
                    barStatus.fillAmount = 1;
                else
                    barStatus.fillAmount = item.status / item.GetItem().statusCount.max;
            }
        }
        else if (barStatus != null)
            barStatus.fillAmount = 1;

    }

    public void SetWeaponSlot(FastItem fitem)
    {
        // The sprite is swapped only when the item changes, so repeated per-frame calls leave it
        // alone.
        if (fitem == null || !item.Equals(fitem))
        {
            item = fitem;
            if (fitem == null || fitem.Equals(FastItem.none))
            {
                itemImage.sprite = defoltImage;
                if (barStatus != null)
                barStatus.fillAmount = 1;
            }
            else
            {
                 ItemObject io = fitem.GetItem();
                 itemImage.sprite = io.sprite;
                 if(barStatus != null)
                    barStatus.fillAmount = fitem.status / 100f;
            }
        }
    }

    /// <summary>
    /// Both buttons read the inventory every frame, so they pick up the switch on their next
    /// Update.
    /// </summary>
    public void Click()
    {
        Core.pis.inventory.SwitchCurentWeapon();
    }
}
