/*
 * Equipment screen that shows the player's stats every frame, with one toggle per equipment slot.
 * The toggle at index i shows the item at index i of Core.pis.inventory. SetEquip refills the grid
 * with the inventory items that fit the chosen slot and aren't already equipped. SetSlot writes
 * the picked item into that slot's inventory index, then refreshes the slot and the grid.
 * OnDisable empties the slot views and OnEnable refills them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class EquipmentMenu : MonoBehaviour
{
    public Toggle[] types;
    /// <summary>
    /// Indexed by slot: 0-1 weapon, 2-6 clothes, 7 food. typesClothes is indexed by slot minus 2,
    /// so its five entries cover slots 2-6.
    /// </summary>
    public TypeItem[] typesInv = { TypeItem.weapon, TypeItem.weapon, TypeItem.clothes, TypeItem.clothes, TypeItem.clothes, TypeItem.clothes, TypeItem.clothes, TypeItem.food };
    public TypeClothes[] typesClothes = { TypeClothes.backpack, TypeClothes.headdress, TypeClothes.jacket, TypeClothes.pants, TypeClothes.boots };
    public GridSlotsSystem slots;
    public SlotsEquip curentSlots;
    public Text Damage;
    public Text Armor;
    public Text Health;
    public Text Food;
    public Text Water;

    BaseInventory inv;

    private void Awake()
    {
        inv = Core.pis.inventory;
    }

    public void Update()
    {
        Health.text = Convert.ToString((int)Core.pis.health);
        Food.text = Convert.ToString((int)Core.pis.food.Value);
        Water.text = Convert.ToString((int)Core.pis.water.Value);
        Damage.text = (int)Core.pis.damage[0] + "-" + (int)Core.pis.damage[1];
        Armor.text = Convert.ToString((int)Core.pis.armor);
    }

    public void StartEquipmentMenu()
    {
        inv = Core.pis.inventory;
        for (int i = 0; i < types.Length; i++)
        {
            // The order of the types toggles must match the equipment indexes in the inventory.
            types[i].GetComponent<SlotsEquip>().SetEquipItem(Core.pis.inventory[i]);
            types[i].isOn = false;
        }
    }

    public void OnEnable()
    {
        UpdateEquipItem();
    }
    public void OnDisable()
    {
        for (int i = 0; i < types.Length; i++)
        {
            types[i].GetComponent<SlotsEquip>().SetEquipItem(FastItem.none);
            types[i].isOn = false;
        }
    }

    public void UpdateEquipItem()
    {
        StartEquipmentMenu();
        slots.SetEquipItem();
    }

    public void SetEquip(int equipSlot)
    {
        // Clearing the selection first turns off the toggle of the previously selected grid slot.
        GridSlotsSystem.curentItem = null;

        curentSlots = types[equipSlot].GetComponent<SlotsEquip>();
        slots.SetEquipItem();

        foreach (FastItem f in inv.items)
        {
            ItemObject io = f.GetItem();
            switch (typesInv[equipSlot])
            {
                case TypeItem.weapon:
                    if (io.type == TypeItem.weapon)
                    {
                        if (!Core.pis.inventory.EquipmentItem(f))
                        {
                            slots.AddEquipItem(f);
                        }
                    }
                    break;
                case TypeItem.clothes:
                    if (io.type == TypeItem.clothes && io.typeClothes == typesClothes[equipSlot - 2])
                    {
                        if (!Core.pis.inventory.EquipmentItem(f))
                        {
                            slots.AddEquipItem(f);
                        }
                    }
                    break;
                case TypeItem.food:
                    // The food slot also accepts health items.
                    if (io.type == TypeItem.food || io.type == TypeItem.health)
                    {
                        if (!Core.pis.inventory.EquipmentItem(f))
                        {
                            slots.AddEquipItem(f);
                        }
                    }
                    break;
                default:
                    break;
            }

        }
    }

    public void SetSlot(FastItem item)
    {
        if (curentSlots == null)
            return;
        // The slot's inventory index is its toggle's position in types.
        int index = Array.IndexOf(types, curentSlots.GetComponent<Toggle>());
        Core.pis.inventory[index] = item;
        curentSlots.SetEquipItem(item);
        SetEquip(index);
    }
}
