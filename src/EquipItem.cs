/*
 * One slot of an inventory or shop grid. SetEquipItem fills the slot from an item (icon, status
 * bar, stack count) or clears it when given FastItem.none, and free records which. Click shows the
 * item's details and makes this slot the shared GridSlotsSystem.curentItem. Update shows the
 * highlight only on the occupied current slot. Pointer clicks are timed to detect a double click,
 * which hands the item to the inventory menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EquipItem : MonoBehaviour, IPointerClickHandler
{
    public FastItem item;
    public Image image;
    public Image imagebg;
    public Image barStatus;
    public Sprite defolt, press;
    public Image alloment;
    protected Toggle tg;
    public Text count;
    public bool free = true;

    private void Awake()
    {
        // Joining the parent's ToggleGroup makes the slot toggles in one grid exclusive of each
        // other.
        tg = GetComponent<Toggle>();
        if (transform.parent.GetComponent<ToggleGroup>() != null && tg != null)
        {
            tg.group = transform.parent.GetComponent<ToggleGroup>();
        }
    }

    public void ToggleIsOn(bool value)
    {
        if (tg != null && tg.isOn != value)
        {
            tg.isOn = value;
        }
    }

    public virtual void SetEquipItem(FastItem item)
    {
        if (item == FastItem.none)
        {
            free = true;
            this.item = FastItem.none;
            if (barStatus != null)
            {
                barStatus.gameObject.SetActive(false);
            }
            if (imagebg != null)
            {
                imagebg.gameObject.SetActive(false);
            }
            if (count != null)
            {
                count.gameObject.SetActive(false);
            }
        }
        else
        {
            ItemObject io = item.GetItem();
            this.item = item;
            free = false;

            if (barStatus != null)
            {
                // Food, health, coin and defibrillator items get no bar. For the others, a max of
                // int.MaxValue shows a full bar; otherwise the fill is status divided by the max.
                if (io.type != TypeItem.food && io.type != TypeItem.health && io.type != TypeItem.coin && io.type != TypeItem.defibrillator)
                {
                    barStatus.gameObject.SetActive(true);
                    if (item.GetItem().statusCount.max == int.MaxValue)
                        barStatus.fillAmount = 1;
                    else
                        barStatus.fillAmount = (item.status / item.GetItem().statusCount.max);
                }
                else
                    barStatus.gameObject.SetActive(false);
            }
            if (imagebg != null)
            {
                imagebg.gameObject.SetActive(true);
            }

            image.sprite = io.sprite;
            if (count != null)
            {
                // Only stackable (combine) items show their count.
                if (io.combine)
                {
                    count.gameObject.SetActive(true);
                    count.text = item.count.ToString();
                }
                else
                {
                    count.gameObject.SetActive(false);
                }
            }
        }
    }
    private void Update()
    {
        if (alloment == null)
        {
            return;
        }
        if (!free)
        {
            if (GridSlotsSystem.curentItem == this)
            {
                alloment.sprite = press;
                alloment.gameObject.SetActive(true);
            }
            else
            {
                alloment.gameObject.SetActive(false);
            }
        }
        else
        {
            alloment.gameObject.SetActive(false);
        }
    }

    public virtual void Click()
    {
        // Click returns early while the toggle is off or when this slot is already current, so the
        // tap sound and the details fire once per selection.
        if (tg != null && !tg.isOn)
        {
            return;
        }
        if (GridSlotsSystem.curentItem == this)
        {
            return;
        }
        Core.sound.AudioTap();

        // Shop slots always open the shop details panel; other slots open the inventory details
        // only when occupied.
        if (!free && !isShop)
        {
            Core.hud.inventory.GetComponent<MenuGame>().getInventory().ShowInformation(item);
        }
        if (isShop)
        {
            Core.hud.inventory.GetComponent<MenuGame>().getShop().ShowInformation(item);
        }
        GridSlotsSystem.curentItem = this;
    }

    public bool isShop;
    float lastTimeClick;
    public virtual void DoubleClick()
    {
        // On an occupied non-shop slot this moves the item between the player's inventory and the
        // other inventory, then closes the other-item panel.
        if (!free && !isShop)
        {
            Core.hud.inventory.GetComponent<MenuGame>().getInventory().DoubleClickEquipItem(item);
            Core.hud.inventory.GetComponent<MenuGame>().getInventory().infoItemOther.Close();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        var clickTime = eventData.clickTime;
        // Clicks less than 0.5 s apart form a double click. Resetting to 0 makes a third quick
        // click start a new pair. For example, clicks at 10.0, 10.3 and 10.6 give a double click
        // at 10.3, and 10.6 is then stored as a first click.
        if (Mathf.Abs(clickTime - lastTimeClick) < 0.5f)
        {
            DoubleClick();
            lastTimeClick = 0;
        }
        else
        {
            lastTimeClick = clickTime;
        }
    }
}
