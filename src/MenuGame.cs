/*
 * Tabbed game menu in which each header toggle selects the panel in menu with the same index.
 * Filter is the single path that hides every panel, shows the chosen one, and updates the header
 * image and title. Tab 0 is the equipment panel, whose title field doubles as the editable
 * nickname; tab 1 is the inventory and tab 4 the shop. Update refreshes the coin count, the
 * defibrillator count and the badge counters every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVORO.Localization;

public class MenuGame : MonoBehaviour {

    public GameObject[] menu;
    public Toggle[] buttonHead;
    public Sprite[] spriteMenu;
    public string[] nameMenu;
    public InputField textMenu;
    public Image imageMenu;
    public Color press;
    public Text coins;
    public Text defibrillators;
    public DialogeMessage dialogeMessage;
    public InfoCount infoCountAbilities;
    public InfoCount infoCountShop;
    private int currentMenu = -1;
   

    void Awake()
    {
        for (int i = 0; i < buttonHead.Length; i++)
        {
            // Copying the toggle into a loop-local variable gives each listener its own toggle
            // instead of a shared loop index.
            Toggle t = buttonHead[i];
            t.onValueChanged.AddListener((isOn) =>
            {
                // This fires whether the toggle turns on or off, and Filter ignores that state and
                // always selects this toggle's tab.
                Filter(t);
            });
            

        }

    }



    // Update is called once per frame
    public void Update()
    {
        coins.text = Core.pis.coins.ToString();
        defibrillators.text = Core.pis.defibrillator.ToString();

        if (Core.pis.ability > 0)
        {
            infoCountAbilities.SetText(Core.pis.ability.ToString());

        }
        else
        {
            infoCountAbilities.SetActive(false);
        }
        // The shop badge shows the number of waiting mail items.
        if (Core.pis.mail.items.Count > 0)
        {
            infoCountShop.SetText(Core.pis.mail.items.Count.ToString());
        }
        else
        {
            infoCountShop.SetActive(false);
        }
    }
    public void ChangeNickName()
    {
        // Editing is only allowed while tab 0, the nickname tab, is open.
        if (currentMenu == 0)
        {
            textMenu.GetComponent<Image>().enabled= true;
            textMenu.readOnly = false;
        }
    }
    public void SaveNickName()
    {
        if (currentMenu == 0)
        {
            textMenu.GetComponent<Image>().enabled = false;
            textMenu.readOnly = true;
            Core.pis.nickName = textMenu.text;
        }

    }
    public void Filter(Toggle t)
    {
        // A native ad plays only when switching while some panel is already open, not when the
        // first panel opens.
        bool anyMenuOpen = false;
        for (int i = 0; i < buttonHead.Length; i++)
        {

            if (menu[i].gameObject.activeSelf)
            {
                anyMenuOpen = true;
                break;
            }

        }
        if (anyMenuOpen)
        {
            AdsManager.Instance.playNativeAds(null, "", AdsManager.NATIVE_TYPE_INDEX.NATIVE_INDEX1);
        }
        // If t is not one of buttonHead, id stays 0 and the nickname tab opens. The menu array
        // needs at least as many entries as buttonHead.
        int id = 0;
        for (int i = 0; i < buttonHead.Length; i++)
        {
            if (buttonHead[i] == t)
            {
                id = i;
            }
            menu[i].SetActive(false);
            // Every header is tinted with press first, and only the selected one is set back to
            // white further down.
            buttonHead[i].GetComponent<Image>().color = press;
        }

        menu[id].SetActive(true);
        imageMenu.sprite = spriteMenu[id];
        if (id == 0)
        {
            textMenu.text = Core.pis.nickName;
            textMenu.enabled = true;
        }
        else
        {
            textMenu.text = LocalizationManager.Localize(nameMenu[id]);
            textMenu.enabled = false;
        }
        t.GetComponent<Image>().color = Color.white;
        currentMenu = id;
    }


    public void Tap()
    {
        Core.sound.AudioTap();
    }
    public InventoryMenu getInventory()
    {
        return menu[1].GetComponent<InventoryMenu>();
    }
    public EquipmentMenu getEquipment()
    {
        return menu[0].GetComponent<EquipmentMenu>();
    }
    public ShopMenu getShop()
    {
        return menu[4].GetComponent<ShopMenu>();
    }
    public void ShowShop()
    {
        Filter(buttonHead[4]);
    }
    public void ShowShop(int type)
    {
        if (type == 1)
        {
            // The ad receives this object and the method name GetVideoCoins, which adds 200 coins.
            AdsManager.Instance.playVideoAds(this.gameObject, "GetVideoCoins", AdsManager.VIDEO_TYPE_INDEX.VIDEO_INDEX1);
        }
        if (type == 0)
        {
            // Types 0 and 1 reach the shop as the same section; only type 1 also starts the video
            // ad.
            type = 1;
        }
        Filter(buttonHead[4]);
        menu[4].GetComponent<ShopMenu>().clickType(type);
    }

    public void ShowInventory()
    {
        AdsManager.Instance.playPlaqueAds(null, "", AdsManager.PLAQUE_TYPE_INDEX.PLAQUE_INDEX0);
        Filter(buttonHead[1]);    
    }


    public void SetDialogeMessage(bool value, string message = "")
    {
        dialogeMessage.SetMessage(value, message);
    }
    public void DisactiveDialogeMessage()
    {
        SetDialogeMessage(false);
    }


    public void OnEnable()
    {

    }

    public void OnDisable()
    {


    }
    public void GetVideoCoins()
    {
        Core.pis.coins += 200;
    }

}
