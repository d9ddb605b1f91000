/*
 * The player's own inventory, adding a fixed array of eight equipment slots to BaseInventory. The
 * indexer shows the layout: slots 0 and 1 are weapons, with curentWeapon selecting the active one.
 * The last slot feeds the quick slot, and each slot in between is clothing passed to ChangeClothes
 * as i-2. A write through the indexer stores the item and, for the handled types, pushes it to the
 * player model or the HUD. SwitchCurentWeapon and UpdateEquipment therefore re-apply slots by
 * assigning a slot to itself. UseItem sends an item to a slot based on its type, or passes it to
 * AddReading.
 */
using System.Collections;
using UnityEngine;

public class PlayerInventory : BaseInventory
{
    /// <summary>
    /// Active weapon slot; SwitchCurentWeapon keeps it at 0 or 1.
    /// </summary>
    public int curentWeapon = 0;
    /// <summary>
    /// Loops use this as their bound and treat its last index as the quick slot, so it has to match
    /// the array size of 8.
    /// </summary>
    public int equipmentLength = 8;
    public int defoltWeight = 5;

    /// <summary>
    /// Base carrying capacity after weightUpAbility adjusts defoltWeight; Reset copies it into
    /// maxWeigth.
    /// </summary>
    public int _defoltWeight
    {
        get
        {
            return Core.pis.weightUpAbility.GetValue(defoltWeight);
        }
    }
    public FastItem[] equipment = new FastItem[8];

    /// <summary>
    /// The new modifier hides BaseInventory's indexer, so only code that holds a PlayerInventory
    /// reference reaches these slots.
    /// </summary>
    public  new FastItem this[int i]
    {
        get { return equipment[i];}
        set
        {
            // Clearing a slot notifies the same consumer by slot position. A weapon slot is
            // cleared on the player only when it is active, the last slot clears the quick slot,
            // and any other slot clears clothing at i-2.
            if (value.Equals(FastItem.none))
            {
                #region none_switch
                if (i == 0 || i == 1)
                {
                    if (curentWeapon == i && Core.player != null)
                        Core.player.ChangeWeapon(value);
                }
                else
                if (i == equipmentLength - 1)
                {
                    // The HUD may not exist yet during start-up, so the coroutine waits for it.
                    if (Core.hud == null)
                        StartCoroutine(WaitHUD(value));
                    else
                        Core.hud.quickSlot.SetQuickSlot(value);
                }
                else
                {
                    if (Core.player != null)
                        Core.player.ChangeClothes(i - 2, value);
                }
                #endregion
                equipment[i] = value;
            }
            else
            {
                // For a filled slot, the consumer is chosen by the item's type, not by the slot
                // index; a food item stored in slot 7 goes to the quick slot. Other types are only
                // stored.
                equipment[i] = value;
                ItemObject item = equipment[i].GetItem();
                switch (item.type)
                {
                    case TypeItem.weapon:
                        // An inactive weapon slot is stored without changing the weapon the player
                        // holds.
                        if (curentWeapon == i && Core.player != null)
		                    Core.player.ChangeWeapon(equipment[i]);
                        break;
                    
                    case TypeItem.clothes:
                        if (Core.player != null)
                            Core.player.ChangeClothes(i-2, equipment[i]);
                        break;

                    case TypeItem.food:
                        if (Core.hud == null)
                            StartCoroutine(WaitHUD(equipment[i]));
                        else
                            Core.hud.quickSlot.SetQuickSlot(equipment[i]);
                        break;

                    case TypeItem.health:
                        if (Core.hud == null)
                            StartCoroutine(WaitHUD(equipment[i]));
                        else
                            Core.hud.quickSlot.SetQuickSlot(equipment[i]);
                        break;
                }
            }

        }
    }
    
    /// <summary>
    /// Checks once per frame until Core.hud is assigned, then sets the quick slot.
    /// </summary>
    IEnumerator WaitHUD(FastItem value)
    {
        while(Core.hud == null)
            yield return null;
        Core.hud.quickSlot.SetQuickSlot(value);
    }

    /// <summary>
    /// Toggles between 0 and 1. The self-assignment runs the indexer, so the player takes the newly
    /// active weapon, or gets none if that slot is empty.
    /// </summary>
    public void SwitchCurentWeapon()
    {
        curentWeapon++;
        if (curentWeapon > 1)
            curentWeapon = 0;
        this[curentWeapon] = equipment[curentWeapon];
    }

    public FastItem GetCurentWeapon()
    {
        return equipment[curentWeapon];
    }

    /// <summary>
    /// Returns the other weapon slot: active 0 gives 1, active 1 gives 0.
    /// </summary>
    public FastItem GetUnCurentWeapon()
    {
        int id = curentWeapon + 1;
        if (id > 1)
            id = 0;
        return equipment[id];
    }

    /// <summary>
    /// showInfo controls the dialog message; QuickSlot passes false.
    /// </summary>
    public void UseItem(FastItem fitem, bool showInfo = true)
    {       
        ItemObject item = fitem.GetItem();
        switch (item.type)
        {
            case TypeItem.weapon:
                if(showInfo)
                    Core.hud.inventory.GetComponent<MenuGame>().SetDialogeMessage(true, "该簼 " + item.Name + " 拏饾帇");
                bool equip = false;
                // Fills the first empty weapon slot (index -1) and returns at once. The equip flag
                // only matters when both slots are full, in which case slot 0 is replaced.
                for (int i = 0; i < 2; i++)
                {
                    if (equipment[i].index == -1)
                    {
                        this[i] = fitem;
                        equip = true;
                        return; 
                    }
                }
                if (!equip)
                    this[0] = fitem;
                break;

            case TypeItem.health:
                if (showInfo)
                    Core.hud.inventory.GetComponent<MenuGame>().SetDialogeMessage(true, "该簼 " + item.Name + " 裡饾憥饾憴");
                // Health and food items are both handed to AddReading rather than equipped.
                Core.pis.AddReading(fitem);
                break;
            
            case TypeItem.food:
                if (showInfo)
                    Core.hud.inventory.GetComponent<MenuGame>().SetDialogeMessage(true, "该簼 " + item.Name + " 裡饾睏饾憾");
                Core.pis.AddReading(fitem);
                break;

            case TypeItem.clothes:
                if (showInfo)
                    Core.hud.inventory.GetComponent<MenuGame>().SetDialogeMessage(true, "该簼 " + item.Name + " 拏饾帇");
                // Clothing slot equals typeClothes plus 2; for example, a typeClothes value of 1
                // goes to slot 3.
                this[(int)(item.typeClothes) + 2] = fitem;
                break;
        }
    }

    public override void Reset()
    {
        // Capacity is refreshed from the ability before the base Reset runs.
        maxWeigth = _defoltWeight;
        base.Reset();
    }

    /// <summary>
    /// Assigns each slot to itself so all eight pass through the indexer again and re-push their
    /// items.
    /// </summary>
    public void UpdateEquipment()
    {
        for (int i = 0; i < equipmentLength; i++)
        {
            this[i] = equipment[i];
        }
    }

    public bool EquipmentItem(FastItem fitem)
    {
        for (int i = 0; i < equipmentLength; i++)
        {
            if (equipment[i].Equals(fitem))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Clears every matching slot, not just the first, and each one goes through the indexer.
    /// </summary>
    public void DeleteEquipment(FastItem fitem)
    {
        for (int i = 0; i < equipmentLength; i++)
        {
            if(equipment[i].Equals(fitem))
                this[i] = FastItem.none;
        }
    }

    /// <summary>
    /// Same check as EquipmentItem.
    /// </summary>
    public bool ContainerEquipment(FastItem fitem)
    {
        for (int i = 0; i < equipmentLength; i++)
        {
            if (equipment[i].Equals(fitem))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns [min, max] over the two weapon slots, each damage bound multiplied by curentBullet.
    /// min starts at 100 and max at 0; for example, damage 10–20 with 3 bullets gives 30 and 60.
    /// When both slots are empty, the first hand weapon's setting is used instead.
    /// </summary>
    public float[] Damage()
    {
        float min = 100, max = 0;
        int notItem = 0;
        for (int i = 0; i < 2; i++)
        {
            if (equipment[i].index == -1)
            {
                notItem++;
                continue;
            }

            if (equipment[i].GetItem().settingWeapon.damage.min * equipment[i].GetItem().settingWeapon.curentBullet < min)
                min = equipment[i].GetItem().settingWeapon.damage.min * equipment[i].GetItem().settingWeapon.curentBullet;

            if (equipment[i].GetItem().settingWeapon.damage.max * equipment[i].GetItem().settingWeapon.curentBullet > max)
                max = equipment[i].GetItem().settingWeapon.damage.max * equipment[i].GetItem().settingWeapon.curentBullet;
        }

        if (notItem == 2)
        {
            WeaponSetting setting = Core.player.weapon.hand[0].setting;
            min = setting.damage.min;
            max = setting.damage.max;
        }

        return new float[]{min, max};
    }

    /// <summary>
    /// Sums armor from slots 3 through 6 only.
    /// </summary>
    public float Armor()
    {
        float armor = 0;
        for (int i = 3; i < 7; i++)
        {
            if (equipment[i].index != -1)
            {
                armor += equipment[i].GetItem().getArmor();
            }
        }
        return armor;
    }

    /// <summary>
    /// Opens the menu with only this inventory, passing TypeItem.none as the second argument.
    /// </summary>
    public override void ShowInventory()
    {
        Core.hud.inventory.GetComponent<MenuGame>().getInventory().Show(this, TypeItem.none);
        Core.hud.inventory.GetComponent<MenuGame>().ShowInventory();
    }

}
