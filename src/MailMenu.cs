/*
 * When enabled, fills a pool of MailItem rows from a snapshot of the player's mail. It reuses
 * rows, creates missing ones, and frees the extras. Rows are not rebuilt until the next enable.
 */
using System.Collections.Generic;
using UnityEngine;

public class MailMenu : MonoBehaviour
{
    public GameObject mailItemPref;
    public Transform container;

    public List<MailItem> mailItems = new List<MailItem>();
    
    public void OnEnable()
    {
        var items = Core.pis.mail.items.ToArray();
        var max = Mathf.Max(items.Length, mailItems.Count);
        // With 2 rows and 3 mail items, rows 0–1 are reused and one is created; with 4 rows and 1
        // item, rows 1–3 are freed.
        for (int i = 0; i < max; i++)
        {
            if(items.Length > i && mailItems.Count > i)
            {
                mailItems[i].SetMailItem(items[i]);
            }
            else if(items.Length > i && mailItems.Count <= i)
            {
                var mailItem = Instantiate(mailItemPref, container).GetComponent<MailItem>();
                mailItem.SetMailItem(items[i]);
                mailItems.Add(mailItem);
            }
            else if(items.Length <= i && mailItems.Count > i)
            {
                mailItems[i].free = true;
            }
        }
    }
}
