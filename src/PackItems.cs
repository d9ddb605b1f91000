/*
 * Shows a pack's items and sells the pack. Start builds one case prefab per item. AddItems swaps
 * in a new list and rebuilds the grid from it. AddPack charges 500 coins and hands out the
 * contents. A one-second lockout, set by AddPack and cleared by Update, keeps quick repeat taps
 * from buying twice.
 */
using System.Collections.Generic;
using UnityEngine;

public class PackItems : MonoBehaviour
{
    public GameObject outline;

    [Header("Case")]
    public bool Case;
    public GameObject caseItemPref;
    public Transform containerItems;
    public bool gameObj;
    public GridSlotsSystem grid;


    public List<FastItem> fastItems = new List<FastItem>();


    bool isClick;
    float clickTime;

    public void Start()
    {
        if (Case == false)
        {
            return;
        }

        foreach (var item in fastItems)
        {
            GameObject go = Instantiate(caseItemPref, containerItems);
            go.GetComponent<EquipItem>().SetEquipItem(item);
        }
    }

    public void AddItems(List<FastItem> fItems)
    {
        fastItems.Clear();
        fastItems = fItems;
        grid.SetEquipItem();

        foreach (var item in fastItems)
        {
            grid.AddEquipItem(item, false);
        }

        if (gameObj)
        {
            gameObject.SetActive(true);
        }
    }

    private void Update()
    {
        if (isClick)
        {
            clickTime += Time.deltaTime;

            // The lockout ends on the first frame after more than one second of accumulated frame
            // time; at 60 fps that is about 61 frames.
            if (clickTime > 1)
            {
                isClick = false;
                clickTime = 0;
            }
        }
    }


    public void AddPack()
    {
        if (isClick)
        {
            return;
        }
        // This is set before the coin check, so a tap without enough coins also blocks further
        // taps for a second.
        isClick = true;
        
        if (Core.pis.coins >= 500)
        {
            if (Core.pis.mail != null)
            {
                Core.pis.coins -= 500;
                foreach (var item in fastItems)
                {
                    // Coin and defibrillator entries are added straight to their counters by
                    // count. Every other item goes to the mail as a copy with another id.
                    if (item.GetItem().type == TypeItem.coin)
                    {
                        Core.pis.coins += item.count;
                    }
                    else if (item.GetItem().type == TypeItem.defibrillator)
                    {
                        Core.pis.defibrillator += item.count;
                    }
                    else
                    {
                        Core.pis.mail.AddItem(item.CloneWithOtherId(), true);
                    }
                }
            }
            if (gameObj)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            AdsManager.Instance.SendNoEnoughCoins();
        }


    }
}
