/*
 * Keeps a list of item entries with an optional weight cap. AddItem checks the cap, then either
 * appends a clone or merges the count into an entry with the same index. Subclasses override the
 * empty virtual hooks.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseInventory : MonoBehaviour
{
    [Header("Inventory Setting")]
    public string nameShow;
    public bool combineAll;
    public List<FastItem> items = new List<FastItem>();
    /// <summary>
    /// Zero or below means no weight limit at all.
    /// </summary>
    public int maxWeigth = 0;
    [System.Serializable]
    public class Count
    {
        public int min;
        public int max;
        public Count(int min, int max)
        {
            this.min = min;
            this.max = max;
        }
        public int GetValue()
        {
            // Unity's integer Random.Range excludes max, so Count(1, 5) yields 1 to 4.
            return Random.Range(min, max);
        }
    }
    public float Weigth()
    {
        float weigth = 0;
        foreach (var item in items)
        {
            // Each entry adds its item's weight once, whatever its count.
            weigth += item.GetItem().weigth;
        }
        return weigth;
    }
    public virtual void Reset()
    {
        items = new List<FastItem>();
    }
    public virtual void Start()
    {

    }
    public virtual void Update()
    {

    }
    public bool AddItem(FastItem item, bool combine = true)
    {
        if (item == FastItem.none) return false;
        if (maxWeigth <= 0)
        {
            if (!combine)
            {
                items.Add(item.Clone());
            }
            else
            {
                AddItemCombine(item);
            }
            return true;
        }
        // Only one unit's weight is tested. For example, cap 10, current 8 and item weight 3 give
        // 11, so the item is refused and false is returned.
        if (Weigth() + item.GetItem().weigth <= maxWeigth)
        {
            if (!combine)
            {
                items.Add(item.Clone());
                Debug.Log(items[items.Count - 1].count);
            }

            else
            {
                AddItemCombine(item);
            }
            return true;
        }
        return false;
    }
    void AddItemCombine(FastItem item)
    {
        bool combine = false;
        // Merging needs the item type to allow combining, or combineAll. The first entry with the
        // same index absorbs item.count; otherwise a clone is appended.
        if (item.GetItem().combine || combineAll)
        {
            foreach (var f in items)
            {
                if (f.index == item.index)
                {
                    f.count += item.count;
                    combine = true;
                    return;
                }
            }
        }
        if (!combine) items.Add(item.Clone());
    }
    public bool DeleteItem(FastItem item)
    {
        if (items.Contains(item))
        {
            items.Remove(item);
            return true;
        }
        return false;
    }
    public virtual void ShowInventory()
    {

    }

}
