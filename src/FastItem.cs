/*
 * One item as inventories, equipment and saves hold it: the index of its ItemObject in
 * Core.inventory.allItems, its type, count and status, and an id of its own. An empty slot has
 * index -1 and no id, and equals none. Two FastItems are equal when they are the same item:
 * same index and id, whatever their count or status; a clone keeps the id, a split gets a new one.
 */
using System;

[Serializable]
public class FastItem
{
    public static FastItem none
    {
        get
        {
            return new FastItem();
        }
    }

    public int index = -1;
    public int type;
    public int count;
    public float status;
    public string id = string.Empty;

    public FastItem()
    {
    }

    public FastItem(ItemObject item)
    {
        index = item.id;
        type = (int)item.type;
        count = 1;
        status = item.statusCount.GetCount();
        id = Guid.NewGuid().ToString();
    }

    public ItemObject GetItem()
    {
        return Core.inventory.allItems[index];
    }

    public FastItem Clone()
    {
        return (FastItem)MemberwiseClone();
    }

    public FastItem CloneWithOtherId()
    {
        FastItem item = Clone();
        item.id = Guid.NewGuid().ToString();
        return item;
    }

    public override bool Equals(object obj)
    {
        FastItem item = obj as FastItem;
        return !ReferenceEquals(item, null) && index == item.index && id == item.id;
    }

    public override int GetHashCode()
    {
        return index;
    }

    public static bool operator ==(FastItem a, FastItem b)
    {
        if (ReferenceEquals(a, null))
            return ReferenceEquals(b, null);
        return a.Equals(b);
    }

    public static bool operator !=(FastItem a, FastItem b)
    {
        return !(a == b);
    }
}
