/*
 * A grid of EquipItem slots created from a prefab under group. UpdateEquipItems resets the grid to
 * startCount empty, active slots; it creates any that are missing and hides the extras.
 * AddEquipItem puts an item into the first free slot and grows the grid by a row of maxColumCount
 * slots when none is free. The static curentItem is the single selected slot shared by every grid,
 * and replacing it turns the old slot's toggle off.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridSlotsSystem : MonoBehaviour
{
    public int startCount = 25;
    public int maxColumCount = 5;
    public GameObject group;
    public EquipItem equipItem;

    private static EquipItem _curentItem;
    public static EquipItem curentItem
    {
        get { return _curentItem; }
        set
        {
            if (_curentItem != null)
            {
                _curentItem.ToggleIsOn(false);
            }
            _curentItem = value;
        }
    }
    public bool horizontal;
    public List<EquipItem> items = new List<EquipItem>();


    public void UpdateEquipItems()
    {
        foreach (EquipItem e in items)
        {
            if (e.gameObject.activeSelf)
            {
                e.gameObject.SetActive(false);
            }
        }
        // With startCount 25 and 30 existing slots, slots 0-24 are shown and cleared and 25-29
        // stay hidden. With 20 existing slots, 5 new ones are created.
        int max = Mathf.Max(startCount, items.Count);
        for (int i = 0; i < max; i++)
        {
            if (startCount > i)
            {
                if (items.Count > i)
                {
                    if (items[i].gameObject.activeSelf != true)
                    {
                        items[i].gameObject.SetActive(true);
                    }
                    items[i].SetEquipItem(FastItem.none);
                }
                else
                {
                    EquipItem e = Instantiate(equipItem, group.transform);
                    e.SetEquipItem(FastItem.none);
                    items.Add(e);
                }
            }
            else if (items.Count > i && items[i].gameObject.activeSelf == true)
            {
                items[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetEquipItem()
    {
        UpdateEquipItems();
    }

    public void AddEquipItem(FastItem obj, bool isShop = false)
    {
        bool placed = false;
        for (int i = 0; i < items.Count; i++)
        {
            // Each slot scanned up to the placement gets the isShop flag.
            items[i].isShop = isShop;
            if (items[i].Equals(obj))
            {
                items[i].item.count++;
                placed = true;
                break;
            }

            if (items[i].free)
            {
                items[i].SetEquipItem(obj);
                placed = true;
                break;
            }
        }

        if (placed == false)
        {
            // When nothing was placed, a whole row is added and only its first slot gets the item.
            // For example, 25 full slots with maxColumCount 5 become 30, with the item in slot 25.
            for (int i = 0; i < maxColumCount; i++)
            {
                EquipItem e = Instantiate(equipItem, group.transform);
                items.Add(e);
                e.isShop = isShop;
                if (i == 0)
                    e.SetEquipItem(obj);
            }

        }
    }
}
