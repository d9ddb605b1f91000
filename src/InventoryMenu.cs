/*
 * Inventory screen for the player's inventory, which can also show a second OtherCombineInventory
 * beside it. Show(inv, type) rebuilds the player grid for one category tab and skips equipped
 * items. The two-inventory Show rebuilds both grids. OtherTake, OtherTakeAll and OtherPut move
 * items across; coins and defibrillators become player counters instead of items. UpdateInventory
 * redraws the current tab, and both grids while the other inventory is open. Close leaves the
 * two-inventory mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryMenu : MonoBehaviour
{
    [HideInInspector]
    public EquipItem curentItem;
    public GridSlotsSystem slots;
    public InfoItem infoItem, infoItemOther;
    public BaseInventory inv;
    public TypeItem[] typesInv = { TypeItem.none, TypeItem.weapon, TypeItem.food, TypeItem.health, TypeItem.clothes };
    public Toggle[] types;
    public Text typesText;
    public Text weigthText;
    public Image weigthBar;
    public GameObject statusLife;
    public Text healthText;
    public Text foodText;
    public Text waterText;

    /// <summary>
    /// This value is both the index into types and a TypeItem cast to int, so the tab order must
    /// follow the TypeItem numbers.
    /// </summary>
    public int curentType = 0;

    [Header("Other inventory")]
    public GameObject otherInventory;
    public OtherCombineInventory otherInv;
    public Text nameOther;
    public GridSlotsSystem otherSlots;
    public bool otherI;

    private void setBarWeigth()
    {
        if (inv == null) return;
        float w = inv.Weigth();
        float maxW =inv.maxWeigth;
        // Shows the weight to one decimal over the whole maximum, such as "12.5 / 40kg", and the
        // bar fills w/maxW.
        weigthText.text = string.Format("{0, 0:0.0}", w) + " / " + (int)maxW + "kg";
        weigthBar.fillAmount = w / maxW;
    }

    public void Awake()
    {
        Init();
        UpdateInventory();
    }
    public void OnEnable()
    {
        UpdateInventory();
    }

    public void Init()
    {
        slots.SetEquipItem();
        otherSlots.SetEquipItem();
        inv = Core.pis.inventory;
    }

    public void Show(BaseInventory inv, TypeItem type = TypeItem.none)
    {
        this.inv = inv;
        slots.SetEquipItem();

        foreach (FastItem f in inv.items)
        {
            // An item of a different type is skipped, except on the none tab, which lists
            // everything. The health tab also lists items with positive addHealth.
            if ((int)type != f.type)
            {
                if (type == TypeItem.health)
                {
                    if (Core.inventory.allItems[f.index].addHealth <= 0)
                        continue;
                }
                else if (type != TypeItem.none)
                    continue;
            }

            if (!Core.pis.inventory.EquipmentItem(f))
                slots.AddEquipItem(f);
        }

        setBarWeigth();
        // The health, food and water panel comes back only when no other inventory is open.
        if (!statusLife.activeSelf && otherInv == null)
            statusLife.SetActive(true);
    }

    public void Show(BaseInventory inv, OtherCombineInventory otherInv)
    {
        otherI = true;
        otherInventory.SetActive(otherI);
        this.otherInv = otherInv;
        otherSlots.SetEquipItem();
        foreach (FastItem f in otherInv.items())
        {
            otherSlots.AddEquipItem(f);
        }

        this.inv = inv;
        slots.SetEquipItem();
        foreach (FastItem f in inv.items)
        {
            if (!Core.pis.inventory.EquipmentItem(f))
                slots.AddEquipItem(f);
        }

        setBarWeigth();

        nameOther.text = otherInv.nameShow;
        if (statusLife.activeSelf)
            statusLife.SetActive(false);
    }

    public void UpdateInventory()
    {
        if (inv == null)
            return;
        // clickType redraws the filtered player grid. With another inventory open, Show(inv,
        // otherInv) then redraws the player grid unfiltered, along with the other grid.
        clickType(curentType);
        if (otherInv != null)
        {
            Show(inv, otherInv);
        }
    }



    public void OtherTake()
    {
        // This acts only on an occupied selected slot whose item belongs to the other inventory.
        // The selection is cleared before the move, which turns its toggle off.
        if (!(GridSlotsSystem.curentItem == null || GridSlotsSystem.curentItem.free))
        {
            if (otherInv.Contains(GridSlotsSystem.curentItem.item))
            {
                FastItem item = GridSlotsSystem.curentItem.item;
                GridSlotsSystem.curentItem = null;
                // Coins and defibrillators add their count to the player's counters. Other items
                // go into the inventory and raise countItems; when the inventory is full, an alarm
                // and a message appear and the item stays.
                if (item.type == (int)TypeItem.coin)
                {
                    Core.pis.coins += item.count;
                    otherInv.DeleteItem(item);
                }
                else if (item.type == (int)TypeItem.defibrillator)
                {
                    Core.pis.defibrillator += item.count;
                    otherInv.DeleteItem(item);
                }
                else if (inv.AddItem(item, true))
                {
                    otherInv.DeleteItem(item);
                    Core.pis.countItems++;
                }
                else
                {
                    Core.sound.AudioAlarm();
                    Core.hud.inventory.GetComponent<MenuGame>().SetDialogeMessage(true, "Инвентарь заполнен");
                }
                Show(inv, otherInv);
            }
        }
        infoItemOther.Close();
        GridSlotsSystem.curentItem = null;
    }

    public void OtherTakeAll()
    {

        // These are the same rules as OtherTake, applied to every item. Each item that doesn't fit
        // stays behind and raises its own alarm and message.
        foreach (FastItem item in otherInv.items())
        {
            if (item.type == (int)TypeItem.coin)
            {
                Core.pis.coins += item.count;
                otherInv.DeleteItem(item);
            }
            else if (item.type == (int)TypeItem.defibrillator)
            {
                Core.pis.defibrillator += item.count;
                otherInv.DeleteItem(item);
            }
            else if (inv.AddItem(item, true))
            {
                otherInv.DeleteItem(item);
                Core.pis.countItems++;
            }
            else
            {
                Core.sound.AudioAlarm();
                Core.hud.inventory.GetComponent<MenuGame>().SetDialogeMessage(true, "Инвентарь заполнен");
            }
        }
        infoItemOther.Close();
        Show(inv, otherInv);
    }

    public void OtherPut()
    {
        if (otherInv == null)
            return;
        if (!(GridSlotsSystem.curentItem == null || GridSlotsSystem.curentItem.free))
        {
            if (inv.items.Contains(GridSlotsSystem.curentItem.item))
            {
                FastItem item = GridSlotsSystem.curentItem.item;
                // Under the same backpack rule as InfoItem.DeleteItem, the item leaves the
                // player's inventory and equipment only if the other inventory accepts it.
                if (!((PlayerInventory)inv).ContainerEquipment(item) || item.type != (int)TypeItem.clothes || item.GetItem().typeClothes != TypeClothes.backpack || Core.pis.inventory.Weigth() <= Core.pis.inventory._defoltWeight)
                {
                    if (otherInv.AddItem(item))
                    {
                        inv.DeleteItem(item);
                        ((PlayerInventory)inv).DeleteEquipment(item);
                        Show(inv, otherInv);
                    }
                }
            }
        }
        infoItemOther.Close();
        GridSlotsSystem.curentItem = null;
    }

    public void DoubleClickEquipItem(FastItem item)
    {
        // The direction depends on which inventory holds the item; both paths act on the current
        // selection set by the click.
        if (inv.items.Contains(item))
        {
            OtherPut();
        }
        else if (otherInv.Contains(item))
        {
            OtherTake();
        }
    }

    public void clickType(int type)
    {
        Show(inv, (TypeItem)type);

        // The old tab's first child is hidden before the new one is shown, so curentType must
        // still hold the previous tab at this point.
        types[curentType].transform.GetChild(0).gameObject.SetActive(false);
        types[type].transform.GetChild(0).gameObject.SetActive(true);


        switch (type)
        {
            case (int)TypeItem.none:
                typesText.text = TORVORO.Localization.LocalizationManager.Localize("Inventory.All");
                break;
            case (int)TypeItem.weapon:
                typesText.text = TORVORO.Localization.LocalizationManager.Localize("Inventory.Weapon");
                break;
            case (int)TypeItem.food:
                typesText.text = TORVORO.Localization.LocalizationManager.Localize("Inventory.Food");
                break;
            case (int)TypeItem.health:
                typesText.text = TORVORO.Localization.LocalizationManager.Localize("Inventory.Health");
                break;
            case (int)TypeItem.clothes:
                typesText.text = TORVORO.Localization.LocalizationManager.Localize("Inventory.Equipment");
                break;
            default:
                break;

        }

        curentType = type;
    }

    public void Close()
    {
        if (otherI)
        {
            otherI = false;
            // Dropping the reference stops UpdateInventory from redrawing the other grid.
            otherInv = null;
            otherInventory.SetActive(otherI);
            infoItemOther.Close();
        }
        infoItem.Close();
        if (!statusLife.activeSelf)
            statusLife.SetActive(true);
    }

    public void Update()
    {
        setBarWeigth();
        // The stat texts are updated only while their panel is visible.
        if (statusLife.activeSelf)
        {
            healthText.text = ((int)Core.pis.health).ToString();
            foodText.text = ((int)Core.pis.food.Value).ToString();
            waterText.text = ((int)Core.pis.water.Value).ToString();
        }
    }

    public void ShowInformation(FastItem item)
    {
        // With another inventory open, the details go to infoItemOther with no inventory.
        // Otherwise they go to infoItem with the current inventory.
        if (otherI)
        {
            infoItemOther.setInfoItem(item, null);
        }
        else
            infoItem.setInfoItem(item, inv);
    }

    public void Tap()
    {
        Core.sound.AudioTap();
    }

}
