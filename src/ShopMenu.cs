/*
 * Shop screen with two slot grids, one for the player and one for the shop, plus tabbed pages.
 * Show stores both inventories, selects the last tab and fills the grids. UpdateShop fills the
 * grids, leaving out items the player has equipped. Update shows the last tab's toggle only while
 * a shop is open, and shows the mail count. Close returns to the first tab and drops the shop
 * reference, so ShowInformation does nothing until the next Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopMenu : MonoBehaviour
{
    public GridSlotsSystem mySlots;
    public GridSlotsSystem otherSlots;
    public InfoItem infoItem;

    public Toggle[] types;
    public GameObject[] shopsType;
    public int curentType;

    [HideInInspector]
    public EquipItem curentItem;

    public BaseInventory shopInv;
    public BaseInventory myInv;
    public InfoCount mailCountItem;

    public void Show(BaseInventory myInv, BaseInventory shopInv)
    {
        // ShowCurrent only toggles pages, so it can run before the inventories are stored.
        ShowCurrent(shopsType.Length - 1);
        this.shopInv = shopInv;
        this.myInv = myInv;
        UpdateShop();
    }

    public void ShowCurrent(int type)
    {
        // types and shopsType share indices, so types needs at least as many entries; the first
        // child of each toggle marks the selection.
        for (int i = 0; i < shopsType.Length; i++)
        {
            if (i == type)
            {
                shopsType[i].SetActive(true);
                types[i].transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                shopsType[i].SetActive(false);
                types[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        curentType = type;
    }

    public void UpdateShop()
    {
        mySlots.SetEquipItem();
        otherSlots.SetEquipItem();

        // Items equipped by the player are left out of the player's grid.
        foreach (FastItem fitem in myInv.items)
        {
            if(Core.pis.inventory.ContainerEquipment(fitem))
                continue;
            mySlots.AddEquipItem(fitem, true);
        }

        foreach (FastItem fitem in shopInv.items)
        {
            otherSlots.AddEquipItem(fitem, true);
        }
        
    }

    /// <summary>
    /// The last tab rebuilds through Show, which reselects it and refills both grids; other tabs
    /// only switch pages.
    /// </summary>
    public void clickType(int type)
    {
        //取消无用按钮
        if (type != shopsType.Length - 1)
            ShowCurrent(type);
        else
            Show(myInv, shopInv);//update
        infoItem.Close();
    }

    void Update()
    {
        //取消无用按钮
        if (shopInv == null)
        {
            if (types[types.Length - 1].gameObject.activeSelf)
                types[types.Length - 1].gameObject.SetActive(false);
        }
        else
        {
            if (!types[types.Length - 1].gameObject.activeSelf)
                types[types.Length - 1].gameObject.SetActive(true);
        }
        //显示邮件
        if (Core.pis.mail.items.Count > 0)
        {
            mailCountItem.SetText(Core.pis.mail.items.Count.ToString());
        }
        else mailCountItem.SetActive(false);

    }

    public void Close()
    {
        infoItem.Close();
        ShowCurrent(0);
        if (shopInv != null)
            shopInv = null;
    }

    /// <summary>
    /// The shop is checked first, so an item found in both inventories is shown with the shop as
    /// its owner.
    /// </summary>
    public void ShowInformation(FastItem item)
    {
        if (shopInv == null)
            return;
        if (shopInv.items.Contains(item))
            infoItem.setInfoItem(item, shopInv);
        else
            if (myInv.items.Contains(item))
                infoItem.setInfoItem(item, myInv);
    }

    public void Tap()
    {
        Core.sound.AudioTap();//播放声音
    }

}
