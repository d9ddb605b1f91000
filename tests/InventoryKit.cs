/*
 * Builds a headless game scene for tests. Boot clears the static engine, network and UI state,
 * builds the boot object in a fresh temp folder and installs known tap and alarm clips, so a test
 * can tell which sound played. Hud assembles the GameUI canvas by hand: the reflection-driven Fill
 * creates a child for each unset UI field, and the menu builders nest the equipment, inventory,
 * abilities and shop menus under the inventory object. Scene chains Boot, a new player and Hud,
 * then steps the engine so the Start methods run. The remaining helpers give items, spawn
 * containers, press buttons, find grid slots and capture console output, and they read the Core
 * state that Scene sets.
 */
using static PlayerKit;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The boot object (host/Boot.cs), the player (PlayerKit) and the GameUI with its inventory object carrying
// MenuGame and its menus (equipment, inventory, -, abilities, shop with its packs, mail and trade tabs), as a scene holds them.
public static class InventoryKit
{
    /// <summary>
    /// Fixed step of a thirtieth of a second, used by every Engine.Run call here. Elapsed time is
    /// frames times dt, so 30 frames make one second.
    /// </summary>
    public const float dt = 1f / 30f;
    /// <summary>
    /// Boot replaces these with fresh clips and makes each the only entry of Core.sound.tap or
    /// Core.sound.alarm. Tests then compare LastSound against them by reference.
    /// </summary>
    public static AudioClip tap, alarm;

    public static void Boot()
    {
        // Static state lives across tests in one process, so it is cleared before anything is
        // built: engine, network, joystick axes, the tutorial flag and the grid's held item.
        // Without this, one test's leftovers would leak into the next.
        Engine.Reset();
        PhotonNetwork.Reset();
        PhotonNetwork.offlineMode = true;
        JoystickManager.ResetAxis();
        GameUI.endTutorial = false;
        GridSlotsSystem.curentItem = null;
        // Aims the time server at a local endpoint, so no outside server is contacted. DataNet is
        // set by hand after the boot.
        TimeManager.timeServer = "http://127.0.0.1:9/";
        // A new GUID gives each boot its own temp folder, so saved data from an earlier test is
        // never read back.
        global::Boot.Build(Path.Combine(Path.GetTempPath(), "inv-" + Guid.NewGuid().ToString("N")));
        Engine.Run(3, dt);
        // These overrides come after the boot frames, so the network time is the same on every
        // run.
        TimeManager.DataNet = new DateTime(2024, 1, 2, 3, 4, 5);
        tap = new AudioClip();
        alarm = new AudioClip();
        Core.sound.tap = new AudioMix(new[] { tap });
        Core.sound.alarm = new AudioMix(new[] { alarm });
    }

    public static AudioClip LastSound()
    {
        // The clip most recently played by one shot on the shared audio source. Tests compare it
        // by reference with tap or alarm.
        return Core.sound.audioSound.lastOneShot;
    }

    // Gives each empty GameObject, Text, Image and InputField field of c a child of its name, but those skipped.
    static T Fill<T>(T c, params string[] skip) where T : Component
    {
        // GetFields without flags sees only public instance fields. A field that already holds a
        // Unity object is left alone, so wiring a field before Fill, or calling Fill twice, keeps
        // the existing value.
        foreach (FieldInfo f in c.GetType().GetFields().Where(f => !skip.Contains(f.Name) && !(f.GetValue(c) is UnityEngine.Object)))
        {
            Type t = f.FieldType;
            // Fields of any other type are ignored. Each new child is named after its field, so a
            // lookup by name finds, for example, a "price" child for the price field.
            if (t == typeof(GameObject))
                f.SetValue(c, Go(f.Name, c.transform));
            else if (t == typeof(Text) || t == typeof(Image) || t == typeof(InputField))
                f.SetValue(c, Go(f.Name, c.transform).AddComponent(t));
        }
        return c;
    }

    /// <summary>
    /// Makes n toggles in one ToggleGroup named Tabs, each with an Image and an "On" child, and
    /// returns them in index order. Menus put them in their types arrays, so tab i matches section
    /// i.
    /// </summary>
    static Toggle[] Tabs(int n, Transform parent)
    {
        ToggleGroup group = Add<ToggleGroup>("Tabs", parent);
        return Enumerable.Range(0, n).Select(i =>
        {
            Toggle tab = Add<Toggle>("Tab" + i, group.transform);
            tab.gameObject.AddComponent<Image>();
            tab.group = group;
            Go("On", tab.transform, false);
            return tab;
        }).ToArray();
    }

    /// <summary>
    /// A description grid whose row prefab comes from Engine.Prefab and is itself filled, so info
    /// panels have rows to spawn.
    /// </summary>
    static GridInfoItem Descriptions(Transform parent)
    {
        GridInfoItem grid = Add<GridInfoItem>("Descriptions", parent);
        grid.descriptionItemPref = Fill(Engine.Prefab("Description", typeof(DescriptionItem)).GetComponent<DescriptionItem>()).gameObject;
        return grid;
    }

    /// <summary>
    /// Makes a GridSlotsSystem and a slot prefab of the given component type, named name + "Slot"
    /// (for example "ItemsSlot"). Info is a GridInfoItem, a type Fill does not create, so a
    /// SlotsEquip prefab gets its own description grid here.
    /// </summary>
    static GridSlotsSystem Grid(string name, Transform parent, Type slot)
    {
        GridSlotsSystem grid = Fill(Add<GridSlotsSystem>(name, parent));
        EquipItem e = Fill((EquipItem)Engine.Prefab(name + "Slot", slot).GetComponent(slot));
        if (e is SlotsEquip s)
            s.Info = Descriptions(s.transform);
        grid.equipItem = e;
        return grid;
    }

    static InfoItem Info(string name, Transform parent, bool shop)
    {
        // A non-shop panel has sellBtn, buyBtn and price skipped, so these stay null. A shop panel
        // gets all three.
        InfoItem info = Fill(Add<InfoItem>(name, parent, false), shop ? new string[0] : new[] { "sellBtn", "buyBtn", "price" });
        info.gridInfoItem = Descriptions(info.transform);
        return info;
    }

    static EquipmentMenu Equipment(Transform parent)
    {
        EquipmentMenu m = Fill(Add<EquipmentMenu>("Equipment", parent, false));
        Transform row = Add<ToggleGroup>("Slots", m.transform).transform;
        // Eight fixed slots with ids 0 to 7 in one row, each marked staticEquip and given its own
        // description grid. types holds their Toggles, so entry i is the slot with id i.
        m.types = Enumerable.Range(0, 8).Select(i =>
        {
            GameObject go = Go("Slot" + i, row, false);
            SlotsEquip s = Fill(go.AddComponent<SlotsEquip>());
            s.id = i;
            s.staticEquip = true;
            s.Info = Descriptions(go.transform);
            Toggle tg = go.AddComponent<Toggle>();
            // The slot object is activated only after SlotsEquip, its Info and its Toggle are all
            // attached.
            go.SetActive(true);
            return tg;
        }).ToArray();
        m.slots = Grid("Items", m.transform, typeof(SlotsEquip));
        return m;
    }

    static InventoryMenu Inventory(Transform parent)
    {
        InventoryMenu m = Fill(Add<InventoryMenu>("Inventory", parent, false));
        // otherInventory was created by Fill just above. Hiding it starts the menu with only the
        // player's own grid showing.
        m.otherInventory.SetActive(false);
        m.slots = Grid("Items", m.transform, typeof(EquipItem));
        // The second grid and its info panel sit under otherInventory, so they show and hide with
        // it.
        m.otherSlots = Grid("OtherItems", m.otherInventory.transform, typeof(EquipItem));
        m.infoItem = Info("InfoItem", m.transform, false);
        m.infoItemOther = Info("InfoItemOther", m.otherInventory.transform, false);
        m.types = Tabs(5, m.transform);
        return m;
    }

    static AbilitiesMenu Abilities(Transform parent)
    {
        AbilitiesMenu m = Fill(Add<AbilitiesMenu>("Abilities", parent, false));
        m.types = Tabs(4, m.transform);
        m.nameAbilities = new[] { "Ability.Health", "Ability.Speed", "Ability.Survival", "Ability.Weapon" };
        m.typesGO = Enumerable.Range(0, 4).Select(i => Go("Type" + i, m.transform)).ToArray();
        for (int i = 1; i <= 12; i++)
        {
            // Abilities 1 to 12 are placed three to a group by (i - 1) / 3: 1 to 3 go in Type0, 4
            // to 6 in Type1, 7 to 9 in Type2 and 10 to 12 in Type3. i is cast to TypeAbility, so
            // the enum values 1 to 12 are used.
            Fill(Add<Ability>("Ability" + i, m.typesGO[(i - 1) / 3].transform)).typeAbility = (Ability.TypeAbility)i;
        }
        m.infoAbility = Fill(Add<InfoAbility>("InfoAbility", m.transform));
        return m;
    }

    // A shop tab as GameUI.SetGameUIChange finds it: <tab>/Scroll/Container/PackItem, PackItem (1), ...
    static T[] Entries<T>(GameObject tab, int n) where T : Component
    {
        Transform container = Go("Container", Go("Scroll", tab.transform).transform).transform;
        return Enumerable.Range(0, n).Select(i =>
        {
            // Names run "PackItem", "PackItem (1)", "PackItem (2)", and so on, in entry order.
            GameObject go = Go(i == 0 ? "PackItem" : "PackItem (" + i + ")", container, false);
            go.AddComponent<Button>();
            Text price = Add<Text>("Price", go.transform);
            // A BuyBostXP is set up before the generic add. Its Purchase gets the entry's Price
            // text, and countDay runs 1 to n. boostTime is skipped by Fill and placed under
            // boosted instead.
            if (typeof(T) == typeof(BuyBostXP))
            {
                BuyBostXP b = Fill(go.AddComponent<BuyBostXP>(), "boostTime");
                b.purchase = go.AddComponent<Purchase>();
                b.purchase.price = price;
                b.countDay = i + 1;
                b.boosted.SetActive(false);
                b.boostTime = Add<Text>("BoostTime", b.boosted.transform);
            }
            // For BuyBostXP the component added above is reused, so no second copy is made.
            T entry = go.GetComponent<T>() ?? go.AddComponent<T>();
            go.SetActive(true);
            return entry;
        }).ToArray();
    }

    static ShopMenu Shop(Transform parent)
    {
        ShopMenu m = Add<ShopMenu>("Shop", parent, false);
        m.mySlots = Grid("MyItems", m.transform, typeof(EquipItem));
        m.otherSlots = Grid("ShopItems", m.transform, typeof(EquipItem));
        m.infoItem = Info("InfoItem", m.transform, true);
        m.types = Tabs(6, m.transform);
        // This order fixes the shopsType indexes used below: 0 XP, 1 coins, 2 defibrillator, 3
        // case, 4 mail, 5 trade.
        string[] names = { "ShopXP", "ShopCoins", "ShopDefebrilator", "ShopCase", "Mail", "Trade" };
        m.shopsType = Enumerable.Range(0, 6).Select(i => Go(names[i], m.transform, i == 0)).ToArray();
        m.mailCountItem = Fill(Add<InfoCount>("MailCount", m.transform));
        Entries<BuyBostXP>(m.shopsType[0], 4);
        Entries<BuyCoins>(m.shopsType[1], 4);
        BuyDefibrillator[] defs = Entries<BuyDefibrillator>(m.shopsType[2], 4);
        // Defibrillator entries get counts 1 to 4 in entry order.
        for (int i = 0; i < 4; i++)
        {
            defs[i].count = i + 1;
        }
        Entries<PackItems>(m.shopsType[3], 5);
        MailMenu mail = m.shopsType[4].AddComponent<MailMenu>();
        mail.container = Go("Container", mail.transform).transform;
        // Mail rows are spawned from a filled MailItem prefab into the Container created just
        // above.
        mail.mailItemPref = Fill(Engine.Prefab("MailItem", typeof(MailItem)).GetComponent<MailItem>()).gameObject;
        return m;
    }

    static MenuGame Menu(Transform parent)
    {
        MenuGame m = Fill(Add<MenuGame>("Inventory", parent, false));
        Transform menu = Go("Menu", m.transform).transform;
        // The array order is the menu index: 0 equipment, 1 inventory, 2 a bare Info object, 3
        // abilities, 4 shop. buttonHead, spriteMenu and nameMenu each hold five entries in this
        // same order.
        m.menu = new[]
        {
            Equipment(menu).gameObject, Inventory(menu).gameObject, Go("Info", menu, false),
            Abilities(menu).gameObject, Shop(menu).gameObject
        };
        m.buttonHead = Tabs(5, m.transform);
        m.spriteMenu = new Sprite[5];
        m.nameMenu = new[] { "Menu.Equipment", "Menu.Inventory", "Menu.Info", "Menu.Abilities", "Menu.Shop" };
        m.textMenu.gameObject.AddComponent<Image>();
        m.dialogeMessage = Fill(Add<DialogeMessage>("Message", m.transform, false));
        m.infoCountAbilities = Fill(Add<InfoCount>("AbilitiesCount", m.transform));
        m.infoCountShop = Fill(Add<InfoCount>("ShopCount", m.transform));
        return m;
    }

    // The HUD as the scene holds it; Start runs at the next frame.
    public static GameUI Hud()
    {
        // An EventSystem is created only when none exists, so repeated Hud calls in one process
        // don't add a second one.
        if (EventSystem.current == null)
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
        }
        GameObject root = new GameObject("Canvas", typeof(RectTransform));
        // The root stays inactive while it is built. By Unity rules, GameUI and the menus under it
        // don't wake until every field is wired and the root is activated below.
        root.SetActive(false);
        GameUI ui = root.AddComponent<GameUI>();
        Transform t = root.transform;
        ui.HUD = Go("HUD", t);
        ui.inventory = Menu(t).gameObject;
        ui.setting = Go("Setting", t, false);
        ui.mapMenu = Add<MapMenu>("Map", t, false);
        ui.Oops = Go("Oops", t, false);
        ui.NameLevel = Go("NameLevel", t, false);
        ui.take = Add<Image>("Take", ui.HUD.transform);
        ui.statusRolling = Add<Image>("Rolling", ui.HUD.transform);
        ui.redImage = Add<Image>("Red", ui.HUD.transform);
        ui.quickSlot = Fill(Add<QuickSlot>("QuickSlot", ui.HUD.transform, false));
        ui.usingHUD = Fill(Add<UsingHUD>("Using", ui.HUD.transform, false));
        root.SetActive(true);
        // Set after activation. Menu() and other kits reach the HUD through this field.
        Core.hud = ui;
        return ui;
    }

    // Boot, the player (the floor holds it up) and the HUD, started.
    public static GameUI Scene()
    {
        Boot();
        PlayerKit.NewPlayer().GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
        GameUI ui = Hud();
        // Two frames let the Start methods of the HUD and the player run before the test begins.
        Engine.Run(2, dt);
        return ui;
    }

    public static MenuGame Menu()
    {
        return Core.hud.inventory.GetComponent<MenuGame>();
    }

    public static FastItem Give(int index, int count = 1)
    {
        // Takes item index from the item database, sets its count and adds it to the player's
        // inventory. The last entry of the list is returned as the item just added.
        FastItem item = Core.inventory.GetFastItem(index);
        item.count = count;
        Core.pis.inventory.AddItem(item, false);
        return Core.pis.inventory.items[Core.pis.inventory.items.Count - 1];
    }

    // A container as a room holds it: its generate config (each entry drawn once) and outline.
    public static ObjectInventory Container(Vector3 position, params int[] config)
    {
        return Container<ObjectInventory>(position, config);
    }

    public static T Container<T>(Vector3 position, params int[] config) where T : ObjectInventory
    {
        GameObject go = new GameObject("Case");
        // Kept inactive until the outline, generate config and inventory fields are set, so its
        // components wake up with them in place.
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<Outline>();
        // Every configured index gets probability 50.
        go.AddComponent<FastItemGenerateConfig>().items = config.Select(i => new FastItemGenerate() { index = i, probability = 50 }).ToList();
        T inv = go.AddComponent<T>();
        inv.nameShow = "Case";
        inv.randomGenerate = true;
        // For config {17, 25} this is Count(2, 3): the first bound is the number of entries, the
        // second one more.
        inv.count = new BaseInventory.Count(config.Length, config.Length + 1);
        go.SetActive(true);
        return inv;
    }

    public static void Press(string button, int frames = 1)
    {
        JoystickManager.SetAxis(button, true);
        Engine.Run(frames, dt);
    }

    // The slot a grid shows an item in, as the player taps it.
    public static EquipItem SlotOf(GridSlotsSystem grid, FastItem item)
    {
        // Free slots are skipped and items are matched with Equals. Find returns null when no
        // occupied slot holds the item.
        return grid.items.Find(e => !e.free && e.item.Equals(item));
    }

    // What the engine logs while the action runs.
    public static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            // Console.Out is restored in finally, even when the action throws, so a failing test
            // doesn't leave later output captured.
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
