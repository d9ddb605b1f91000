/*
 * Shows a list of sprite-and-text entries through a pool of DescriptionItem children. It reuses
 * existing items, instantiates new ones from the prefab when the list grows, and hides surplus
 * items instead of destroying them. A null list hides every item.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridInfoItem : MonoBehaviour
{
    public GameObject descriptionItemPref;
    public List<DescriptionItem> descriptions;

    public void SetInfoItem(List<SimpleDescription> simpleDescriptions)
    {
        if (simpleDescriptions == null)
        {
            foreach(DescriptionItem item in descriptions)
            {
                if(item.gameObject.activeSelf)
                {
                    item.gameObject.SetActive(false);
                }
            }
            return;
        }
        // Walking to the larger count covers both cases. With 2 pooled items and 4 entries, items
        // 0–1 are reused and 2–3 are created; with 5 items and 3 entries, items 3–4 are hidden.
        var max = Mathf.Max(descriptions.Count, simpleDescriptions.Count);
        for (int i = 0; i < max; i++)
        {
            if(simpleDescriptions.Count > i && descriptions.Count > i)
            {
                descriptions[i].SetItem(simpleDescriptions[i]);
                descriptions[i].gameObject.SetActive(true);
            } else if (simpleDescriptions.Count > i && descriptions.Count <= i)
            {
                // New items are parented under this object and appended, so they are reused on
                // later calls.
                var goDescription = Instantiate(descriptionItemPref, transform).GetComponent<DescriptionItem>();
                goDescription.SetItem(simpleDescriptions[i]);
                descriptions.Add(goDescription);
            } else if (simpleDescriptions.Count <= i && descriptions.Count > i)
            {
                descriptions[i].gameObject.SetActive(false);
            }
        }
    }

}

/// <summary>
/// Sprite and text pair handed to DescriptionItem.SetItem for one row.
/// </summary>
public struct SimpleDescription
{
    public Sprite sprite;
    public string description;

    public SimpleDescription(Sprite sprite, string description)
    {
        this.sprite = sprite;
        this.description = description;
    }
}
