/*
 * Plays the inventory-side features through the same inputs and menu calls a player would use: the
 * inventory, containers, equipment, the shop with its packs and mail, and abilities. Most tests
 * build a scene, hand the player items with Give, hold inputs for a number of frames with Press,
 * and read results from the menus and from Core.pis. Helpers here open a menu tab, choose an
 * equipment slot or click a shop entry by its generated name. Effects measures every
 * ability-driven stat, once before and once after spending all ability points.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static InventoryKit;

// Issue 7: inventory, containers, equipment, shop, packs and mail, abilities, driven as the player would.
[Collection("Engine")]
public class InventoryJobsTests
{
    static FastItem[] Shown(GridSlotsSystem grid)
    {
        // Items of the occupied slots, in grid order.
        return grid.items.Where(e => !e.free).Select(e => e.item).ToArray();
    }

    static int[] Idx(IEnumerable<FastItem> items)
    {
        // Sorted indexes, for comparisons where order and identity don't matter.
        return items.Select(f => f.index).OrderBy(i => i).ToArray();
    }

    static InventoryMenu Open(GameUI ui)
    {
        ui.ShowInventory();
        return Menu().getInventory();
    }

    // A container 2 m ahead, used and waited for.
    static ObjectInventory Loot(bool coins, params int[] config)
    {
        ObjectInventory box = Container(new Vector3(0, 0, 2), config);
        box.generateCoins = coins;
        // Two frames let the container register before Use is held. Holding it for 35 frames
        // outlasts the container's opening wait, which takes more than 20 frames.
        Engine.Run(2, dt);
        Press("Use", 35);
        return box;
    }

    static float Yaw(Transform t)
    {
        // Folded distance of the yaw from 180 degrees, in the range 0 to 180. y = 170 gives 350,
        // then min(350, 10) = 10; y = 200 gives 20.
        float d = ((t.eulerAngles.y - 180f) % 360f + 360f) % 360f;
        return Mathf.Min(d, 360f - d);
    }

    [Fact]
    public void InventoryButtonOpensPausesListsByTypeAndTurnsCamera()
    {
        GameUI ui = Scene();
        FastItem knife = Give(0), bread = Give(12, 3), bandage = Give(18, 2);
        // The knife is equipped, so the list leaves it out.
        Core.pis.inventory.UseItem(knife, false);
        JoystickManager.SetAxis("Move", new Vector2(1, 0), true);

        Press("Inventory", 3);
        InventoryMenu inv = Menu().getInventory();
        Assert.True(inv.gameObject.activeSelf && Core.player.cameraInv.gameObject.activeSelf);
        // Move is held, but an open inventory stops the player.
        Assert.Equal(0f, Core.player.GetComponent<Rigidbody>().velocity.x);
        Assert.Equal(new[] { bread, bandage }, Shown(inv.slots));
        Assert.Equal("0.9 / 5kg", inv.weigthText.text);
        // 0.9 kg of the 5 kg limit gives a fill of 0.18.
        Assert.Equal(0.18f, inv.weigthBar.fillAmount, 3);
        inv.clickType((int)TypeItem.health);
        Assert.Equal(new[] { bandage }, Shown(inv.slots));

        Transform cam = Core.player.cameraInv.transform; // turns with RotateCam, comes back behind after a pause
        JoystickManager.SetAxis("RotateCam", new Vector2(1, 0), true);
        Engine.Run(60, dt);
        float turned = Yaw(cam);
        JoystickManager.SetAxis("RotateCam", Vector2.zero, false);
        Engine.Run(60, dt);
        // Sixty frames after RotateCam is released, the camera is still farther from y = 180 than
        // when it was released. After 600 more frames it is within half a degree of 180.
        Assert.True(turned > 5f && Yaw(cam) > turned);
        Engine.Run(600, dt);
        Assert.InRange(Yaw(cam), 0f, 0.5f);
        Press("Inventory");
        Assert.False(ui.inventory.activeSelf || Core.player.cameraInv.gameObject.activeSelf);
    }

    [Fact]
    public void ItemInfoUsesCappedSplitsAndDropsForPickUp()
    {
        GameUI ui = Scene();
        Core.pis.food = new SafeFloat(70);
        FastItem bread = Give(12, 5);
        InventoryMenu inv = Open(ui);

        SlotOf(inv.slots, bread).Click();
        inv.infoItem.Use();
        // Each bread adds 25 food, capped at 100. 70 becomes 95, then the second use stops at 100.
        Assert.Equal(95f, Core.pis.food.Value);
        Assert.True(bread.count == 4 && Menu().dialogeMessage.gameObject.activeSelf);
        inv.infoItem.Use();
        Assert.Equal(100f, Core.pis.food.Value);
        inv.infoItem.Split();
        FastItem[] stacks = Shown(inv.slots);
        // After two uses 3 bread are left, and Split makes stacks of 1 and 2 with different ids.
        Assert.Equal(new[] { 1, 2 }, stacks.Select(f => f.count).OrderBy(c => c));
        Assert.NotEqual(stacks[0].id, stacks[1].id);

        SlotOf(inv.slots, bread).Click();
        inv.infoItem.DeleteItem();
        ui.CloseInventory();
        // The dropped stack becomes a pickup whose item equals the clicked bread.
        ContainerItem pickup = Object.FindObjectsOfType<ContainerItem>().Single(c => c.item.Equals(bread));
        pickup.transform.position = new Vector3(0, 0, 1.5f); // the floor catches it
        Engine.Run(2, dt);
        Press("Use", 30);
        // Picking up merges the dropped stack back into the other one: one stack of 3.
        Assert.Equal(new[] { 3 }, Core.pis.inventory.items.Select(f => f.count));
        Assert.True(Core.pis.countItems == 1 && pickup == null);
        Give(7);
        Give(23); // 4.8 kg: no room for one more stack
        SlotOf(Open(ui).slots, Core.pis.inventory.items[0]).Click();
        inv.infoItem.Split();
        // The split is refused for lack of weight room, so the counts stay bread 3 plus the two
        // new single items.
        Assert.Equal(new[] { 3, 1, 1 }, Core.pis.inventory.items.Select(f => f.count));
    }

    [Fact]
    public void MenuTabsSwitchAndNicknameIsSaved()
    {
        Open(Scene());
        MenuGame menu = Menu();

        menu.buttonHead[3].isOn = true;
        // Only the toggled tab's panel is active, out of five.
        Assert.Equal(new[] { false, false, false, true, false }, menu.menu.Select(m => m.activeSelf));
        menu.buttonHead[0].isOn = true;
        Assert.True(menu.menu[0].activeSelf && !menu.menu[3].activeSelf);
        Assert.Equal(Core.pis.nickName, menu.textMenu.text);
        menu.ChangeNickName();
        // The nickname field becomes editable only after ChangeNickName.
        Assert.False(menu.textMenu.readOnly);
        menu.textMenu.text = "Rook";
        menu.SaveNickName();
        Assert.Equal("Rook", Core.pis.nickName);
    }

    [Fact]
    public void ContainerWaitsOnceFillsFromConfigAndOpens()
    {
        GameUI ui = Scene();
        ObjectInventory box = Container(new Vector3(0, 0, 2), 12, 18);
        Engine.Run(2, dt);

        Press("Use", 20);
        Assert.True(ui.usingHUD.gameObject.activeSelf);
        // After 20 frames of Use the wait is still shown and nothing has been generated yet.
        Assert.True(GameUI.statusHUD == GameUI.StatusHUD.hud && box.items.Count == 0);
        Engine.Run(15, dt);
        InventoryMenu inv = Menu().getInventory();
        Assert.True(inv.otherInventory.activeSelf);
        Assert.Equal("箱子", inv.nameOther.text);
        // The contents come from the config (12, 18) plus a coin stack, index 61, of 30 to 99.
        Assert.Equal(new[] { 12, 18, 61 }, Idx(Shown(inv.otherSlots)));
        Assert.InRange(box.items.Single(f => f.index == 61).count, 30, 99);
        ui.CloseInventory();
        // A second use opens at once, with no new wait and no refill: still 3 items.
        Press("Use");
        Assert.Equal(GameUI.StatusHUD.inventoru, GameUI.statusHUD);
        Assert.Equal(3, box.items.Count);
    }

    [Fact]
    public void TakeAndTakeAllFillInventoryAndCounters()
    {
        Scene();
        ObjectInventory box = Loot(true, 12, 60, 1);
        int coins = box.items.Single(f => f.index == 61).count;
        InventoryMenu inv = Menu().getInventory();

        SlotOf(inv.otherSlots, box.items.Single(f => f.index == 12)).Click();
        inv.OtherTake();
        Assert.Equal(new[] { 12 }, Idx(Core.pis.inventory.items));
        inv.OtherTakeAll();
        Assert.Empty(box.items);
        Assert.Empty(Shown(inv.otherSlots));
        // Coins (61) and the defibrillator (60) go to counters, not item slots, so only 1 and 12
        // remain as items.
        Assert.Equal(new[] { 1, 12 }, Idx(Core.pis.inventory.items));
        Assert.Equal(2, Core.pis.countItems);
        Assert.Equal(coins, Core.pis.coins.Value);
        Assert.Equal(1, Core.pis.defibrillator);
    }

    [Fact]
    public void FullInventoryRefusesWithAlarmAndPutGivesBack()
    {
        Scene();
        FastItem hammer = Give(56);
        ObjectInventory box = Loot(false, 1);
        FastItem axe = box.items[0];
        InventoryMenu inv = Menu().getInventory();

        SlotOf(inv.otherSlots, axe).Click();
        inv.OtherTake();
        // Taking the axe with the hammer already carried is refused with the alarm sound and a
        // message.
        Assert.Same(alarm, LastSound());
        Assert.True(Menu().dialogeMessage.gameObject.activeSelf);
        SlotOf(inv.slots, hammer).Click();
        inv.OtherPut();
        Assert.Empty(Core.pis.inventory.items);
        Assert.Equal(new[] { axe, hammer }, Shown(inv.otherSlots));
    }

    [Fact]
    public void NearbyContainersThatCombineOpenAsOneAfterBothTimes()
    {
        Scene();
        ObjectInventory a = Container(new Vector3(1, 0, 2), 12), b = Container(new Vector3(0, 0, 2), 18);
        a.CombineWithOther = b.CombineWithOther = true;
        a.generateCoins = b.generateCoins = false;
        Engine.Run(2, dt);

        // After 40 frames of Use the combined containers are still waiting.
        Press("Use", 40);
        Assert.Equal(GameUI.StatusHUD.hud, GameUI.statusHUD);
        Engine.Run(30, dt);
        // One other-inventory view lists both containers' configured items.
        Assert.Equal(new[] { 12, 18 }, Idx(Shown(Menu().getInventory().otherSlots)));
    }

    static EquipmentMenu Equipment(GameUI ui)
    {
        ui.ShowInventory();
        Menu().buttonHead[0].isOn = true;
        Engine.Run(1, dt);
        return Menu().getEquipment();
    }

    /// <summary>
    /// The slot's toggle is turned on and its SlotsEquip clicked to list the items that fit, then
    /// the given item is clicked to equip it.
    /// </summary>
    static void Choose(EquipmentMenu eq, int slot, FastItem item = null)
    {
        eq.types[slot].isOn = true;
        eq.types[slot].GetComponent<SlotsEquip>().Click();
        if (item != null)
            SlotOf(eq.slots, item).Click();
    }

    [Fact]
    public void EquipmentSlotsListFittingItemsAndEquipThePlayer()
    {
        GameUI ui = Scene();
        Core.pis.Reset(); // a new game
        FastItem pistol = Give(5), axe = Give(1), backpack = Give(22), cap = Give(24), bread = Give(12, 2);
        EquipmentMenu eq = Equipment(ui);

        Choose(eq, 0);
        // Slot 0 lists only weapons, and equipping one removes it from the list.
        Assert.Equal(new[] { pistol, axe }, Shown(eq.slots));
        SlotOf(eq.slots, pistol).Click();
        Assert.Equal(pistol, Core.player.weapon.weaponObj.item);
        Assert.Equal(new[] { axe }, Shown(eq.slots));
        Choose(eq, 2, backpack);
        Choose(eq, 3, cap);
        Choose(eq, 7);
        Assert.Equal(new[] { bread }, Shown(eq.slots));
        Engine.Run(1, dt);

        // The backpack in slot 2 raises the weight limit to 25.
        Assert.Equal(25, Core.pis.inventory.maxWeigth);
        Assert.True(Core.player.clothesAll[1].activeSelf && Core.player.clothesAll[3].activeSelf);
        Assert.Equal(new[] { "10-15", "2", "100" }, new[] { eq.Damage.text, eq.Armor.text, eq.Health.text });
        Assert.Equal(pistol, eq.types[0].GetComponent<SlotsEquip>().item);
        FastItem shotgun = Give(7); // 6-10 a pellet, five pellets
        Choose(eq, 1, shotgun);
        Engine.Run(1, dt);
        // With the shotgun in slot 1 the shown range becomes 10-50; 50 is five pellets of 10.
        Assert.Equal("10-50", eq.Damage.text);
    }

    [Fact]
    public void SwitchWeaponSwapsWeaponInHand()
    {
        GameUI ui = Scene();
        FastItem pistol = Give(5), axe = Give(1);
        Core.pis.inventory.UseItem(pistol, false);
        Core.pis.inventory.UseItem(axe, false);
        WeaponSlot slot = new GameObject("Switch").AddComponent<WeaponSlot>();
        slot.itemImage = slot.gameObject.AddComponent<Image>();
        slot.transform.SetParent(ui.HUD.transform);
        Engine.Run(1, dt);
        Assert.Equal(pistol, Core.player.weapon.weaponObj.item);

        // Two frames of SwitchWeapon put the axe in hand and the pistol on the HUD slot.
        Press("SwitchWeapon", 2);
        Assert.IsType<MeleeWeapon>(Core.player.weapon.weaponObj);
        Assert.Equal(axe, Core.player.weapon.weaponObj.item);
        Assert.Equal(pistol, slot.item);
    }

    [Fact]
    public void QuickSlotUsesItemAndEmptiesAtLast()
    {
        GameUI ui = Scene();
        Core.pis.food = new SafeFloat(40);
        FastItem bread = Give(12, 2);
        Choose(Equipment(ui), 7, bread);
        ui.CloseInventory();
        Assert.Equal("2", ui.quickSlot.count.text);

        Press("QuickSlot");
        // 40 + 25 = 65, allowing for float drift just below.
        Assert.InRange(Core.pis.food.Value, 64.9f, 65f);
        Assert.Equal("1", ui.quickSlot.count.text);
        Press("QuickSlot");
        Assert.InRange(Core.pis.food.Value, 89.9f, 90f);
        // The last use empties quick slot 7 and hides its HUD.
        Assert.False(ui.quickSlot.gameObject.activeSelf);
        Assert.Equal(FastItem.none, Core.pis.inventory[7]);
        Assert.Empty(Core.pis.inventory.items);
    }

    static ShopMenu Shop(params int[] stock)
    {
        // A shop container with the given stock and no coins. One Use opens it without the wait
        // that loot containers have.
        Container<ShopInventory>(new Vector3(0, 0, 2), stock).generateCoins = false;
        Engine.Run(2, dt);
        Press("Use");
        return Menu().getShop();
    }

    [Fact]
    public void ShopBuysForCoinsAndSellsAtHalfScaledByWear()
    {
        Scene();
        Core.pis.coins = new SafeInt(330);
        FastItem axe = Give(1);
        axe.status = 50;
        ShopMenu sm = Shop(5);
        Assert.True(sm.shopsType[5].activeSelf);
        Assert.Equal(new[] { axe }, Shown(sm.mySlots));

        FastItem pistol = sm.shopInv.items.Single();
        SlotOf(sm.otherSlots, pistol).Click();
        Assert.True(sm.infoItem.gameObject.activeSelf);
        // The pistol costs 300: 330 coins leave 30 after buying it.
        Assert.Equal("300", sm.infoItem.price.text);
        sm.infoItem.Buy();
        Assert.Equal(30, Core.pis.coins.Value);
        Assert.Empty(Shown(sm.otherSlots));
        SlotOf(sm.mySlots, axe).Click();
        sm.infoItem.Sell();
        // Selling the axe worn to 50 adds 30 coins.
        Assert.Equal(30 + 30, Core.pis.coins.Value);
        Assert.Equal(new[] { pistol }, Core.pis.inventory.items);
        Assert.Equal(new[] { axe }, Shown(sm.otherSlots));
        Core.hud.CloseInventory(); // the shop menu again, without a shop
        Core.hud.ShowInventory();
        // Reopened without a shop container, clicking your own item shows no sell info.
        Menu().ShowShop();
        SlotOf(sm.mySlots, pistol).Click();
        Assert.False(sm.infoItem.gameObject.activeSelf);
    }

    [Fact]
    public void ShopBuyWithTooFewCoinsOrNoRoomAlarmsAndTakesNothing()
    {
        Scene();
        Core.pis.coins = new SafeInt(299);
        ShopMenu sm = Shop(5);
        FastItem pistol = sm.shopInv.items.Single();
        SlotOf(sm.otherSlots, pistol).Click();
        sm.infoItem.Buy();
        Assert.Same(alarm, LastSound());
        Assert.True(Core.pis.coins.Value == 299 && Core.pis.inventory.items.Count == 0);
        Core.pis.coins = new SafeInt(1000);
        Give(56);
        // The tap sound is played first, so the next alarm check can't pass on the earlier alarm.
        Core.sound.AudioTap();
        sm.infoItem.Buy();
        Assert.Same(alarm, LastSound());
        Assert.Equal(1000, Core.pis.coins.Value);
        // With the hammer carried there is no room, so the coins and the stock stay as they were.
        Assert.Equal(new[] { 56 }, Idx(Core.pis.inventory.items));
        Assert.Equal(new[] { pistol }, Shown(sm.otherSlots));
    }

    // Opens the shop at the tab and gives its entries.
    static Transform Entries(GameUI ui, int tab)
    {
        // The inventory and shop are opened only when not already showing; later calls just switch
        // the tab.
        if (GameUI.statusHUD != GameUI.StatusHUD.inventoru)
        {
            ui.ShowInventory();
            Menu().ShowShop();
        }
        Menu().getShop().clickType(tab);
        return Menu().getShop().shopsType[tab].transform.Find("Scroll/Container");
    }

    static void Click(Transform entries, int i)
    {
        // Entries carry the names PackItem, PackItem (1), PackItem (2) and so on.
        entries.Find(i == 0 ? "PackItem" : "PackItem (" + i + ")").GetComponent<Button>().onClick.Invoke();
    }

    [Fact]
    public void BoostXpForCoinsRunsItsDaysAndBlocksAnother()
    {
        GameUI ui = Scene();
        Core.pis.coins = new SafeInt(1000);
        Transform xp = Entries(ui, 0);
        Assert.Equal("200金币", xp.Find("PackItem (1)/Price").GetComponent<Text>().text);

        Click(xp, 1);
        Engine.Run(40, dt);
        Click(xp, 2);
        Engine.Run(1, dt);
        // Only one boost is charged (1000 - 200). A second one is refused while the first runs.
        Assert.Equal(800, Core.pis.coins.Value);
        Assert.Equal(TimeManager.DataNet.AddDays(2), Core.pis.GetBoostTime());
        BuyBostXP entry = xp.Find("PackItem (1)").GetComponent<BuyBostXP>();
        Assert.True(entry.boosted.activeSelf);
        // The entry shows the boost as active with its remaining time, and hides the price.
        Assert.Equal("2天 0时", entry.boostTime.text);
        Assert.False(entry.purchase.price.gameObject.activeSelf);
    }

    [Fact]
    public void AdEntriesRewardOnlyWhileFreeRewardsRemain()
    {
        GameUI ui = Scene();
        AdsManager.Instance.freeADSReward[0] = 0;
        AdsManager.Instance.freeADSReward[1] = 1;

        Click(Entries(ui, 0), 0);
        Engine.Run(40, dt);
        // With no free rewards left, the ad entry grants nothing.
        Assert.False(Core.pis.GetBoost());
        AdsManager.Instance.freeADSReward[0] = 2;
        Click(Entries(ui, 0), 0);
        Click(Entries(ui, 2), 0);
        Engine.Run(40, dt);
        Click(Entries(ui, 2), 0);
        Assert.True(Core.pis.GetBoost());
        Assert.Equal(1, PlayerPrefs.GetInt("Free0", -1));
        // The free reward counts are stored per tab as 2 - 1 = 1 and 1 - 1 = 0. The second tab-2
        // click grants nothing, so there is still one defibrillator.
        Assert.Equal(0, PlayerPrefs.GetInt("Free1", -1));
        Assert.Equal(1, Core.pis.defibrillator);
    }

    [Fact]
    public void PaymentsUnpaidAndTooFewCoinsBuyNothing()
    {
        GameUI ui = Scene();
        Core.pis.coins = new SafeInt(150);

        string log = Logged(() =>
        {
            Click(Entries(ui, 1), 2);
            Click(Entries(ui, 0), 1);
            Click(Entries(ui, 2), 2);
            Click(Entries(ui, 3), 0);
        });
        Assert.Contains("not paid", log);
        // Counting the pieces after Split gives exactly three refusals for too few coins, besides
        // the unpaid purchase.
        Assert.Equal(3, log.Split("not enough coins").Length - 1);
        Assert.Equal(150, Core.pis.coins.Value);
        Assert.False(Core.pis.GetBoost());
        Assert.True(Core.pis.defibrillator == 0 && Core.pis.mail.items.Count == 0);
    }

    [Fact]
    public void GiftCaseSendsItemsToMailOnceASecond()
    {
        GameUI ui = Scene();
        Core.pis.coins = new SafeInt(1200);
        Transform cases = Entries(ui, 3);
        List<FastItem> items = new[] { 1, 61, 60, 12 }.Select(i => Core.inventory.GetFastItem(i)).ToList();
        items[1].count = 100;
        items[2].count = 2;
        cases.Find("PackItem").GetComponent<PackItems>().fastItems = items;

        Click(cases, 0);
        // A second click within a second is ignored, so only 400 is charged (1200 - 400 = 800).
        Click(cases, 0);
        Engine.Run(1, dt);
        Assert.Equal(800, Core.pis.coins.Value);
        Assert.Equal(2, Core.pis.defibrillator);
        Assert.Equal(new[] { 1, 12 }, Idx(Core.pis.mail.items));
        // The mailed bread is a copy with its own id, not the listed item.
        Assert.NotEqual(items[3].id, Core.pis.mail.items[1].id);
        Assert.Equal("2", Menu().infoCountShop.count.text);
        Engine.Run(40, dt);
        Click(cases, 0);
        // A second later the next purchase goes through: 800 - 400.
        Assert.Equal(400, Core.pis.coins.Value);
    }

    [Fact]
    public void MailPicksUpItemsOneAtATime()
    {
        GameUI ui = Scene();
        FastItem bread = Core.inventory.GetFastItem(12), hammer = Core.inventory.GetFastItem(56);
        bread.count = 2;
        Core.pis.mail.AddItem(bread);
        Core.pis.mail.AddItem(hammer);
        Give(2);
        Core.pis.ability = new SafeInt(3);
        Entries(ui, 4);
        Engine.Run(1, dt);
        MailMenu mail = Menu().getShop().shopsType[4].GetComponent<MailMenu>();
        // The counters show 2 mail items and 3 ability points.
        Assert.Equal(new[] { "2", "3" }, new[] { Menu().infoCountShop.count.text, Menu().infoCountAbilities.count.text });
        Assert.Equal(new[] { "x2", "x1" }, mail.mailItems.Select(m => m.countItem.text));

        mail.mailItems[0].PickUp();
        Assert.Equal("x1", mail.mailItems[0].countItem.text);
        mail.mailItems[0].PickUp();
        mail.mailItems[1].PickUp();
        Assert.False(mail.mailItems[0].gameObject.activeSelf);
        // Picking up the hammer is refused with the alarm, so it stays in the mail.
        Assert.Same(alarm, LastSound());
        Assert.Equal(new[] { hammer }, Core.pis.mail.items);
        // The two picked-up bread merge into one stack of 2.
        Assert.Equal(2, Core.pis.inventory.items.Single(f => f.index == 12).count);
    }

    static AbilitiesMenu Abilities(GameUI ui, int tab)
    {
        ui.ShowInventory();
        Menu().buttonHead[3].isOn = true;
        Engine.Run(1, dt);
        AbilitiesMenu am = Menu().menu[3].GetComponent<AbilitiesMenu>();
        // A frame before and after switching lets the tab build its entries.
        am.clickType(tab);
        Engine.Run(1, dt);
        return am;
    }

    [Fact]
    public void AbilityBuySpendsPointUpToMaximum()
    {
        GameUI ui = Scene();
        Core.pis.ability = new SafeInt(1);
        Core.pis.healthUpAbility.curent = 4;
        AbilitiesMenu am = Abilities(ui, 0);
        Ability health = am.typesGO[0].GetComponentsInChildren<Ability>()[0];
        Assert.Equal("4 / 5", health.count.text);

        health.ClickAbility();
        // The info text ends with the next level's bonus of 50 percent.
        Assert.EndsWith(" 50%", am.infoAbility.infoAbility.text);
        am.infoAbility.Buy();
        Assert.Equal("5 / 5", health.count.text);
        Assert.Equal(0, Core.pis.ability.Value);
        // The fifth level brings max health to 150, and buying beyond it only alarms.
        Assert.Equal(150f, Core.pis.maxHealth.Value);
        Assert.False(am.infoAbility.btnBuy.activeSelf);
        Assert.Equal("最大", am.infoAbility.infoAbility.text);
        am.infoAbility.Buy();
        Assert.Same(alarm, LastSound());
    }

    // What each ability changes, read where the game reads it: max health, a helmet's armor, its wear on a 50 hit,
    // speed, rolling, endurance, a container's drop sum, bread spent on use (jew), a backpack's weight limit,
    // an axe's wear and melee damage per hit, a pistol bullet's damage.
    static float[] Effects(Player p, ObjectInventory box, SimpleZombie z, FastItem helmet, FastItem bread, FastItem backpack, FastItem pistol, FastItem axe)
    {
        InventoryMenu inv = Open(Core.hud);
        SlotOf(inv.slots, bread).Click();
        int count = bread.count;
        // The seed makes the random bread-saving roll repeatable.
        Random.InitState(1);
        inv.infoItem.Use();
        Core.hud.CloseInventory();
        // The helmet is reset to full wear, so a 50-damage hit shows the wear taken from that hit
        // alone.
        helmet.status = 100;
        p.DamageMessage(50, null);
        Core.pis.inventory.UseItem(backpack, false);
        float[] e = { Core.pis.maxHealth.Value, helmet.GetItem().getArmor(), 100 - helmet.status, p._speedMove, p._speedRolling,
            p._rollingOffset, box.GetSum(), count - bread.count, Core.pis.inventory.maxWeigth, 0, 0, 0 };

        Core.pis.inventory[0] = axe;
        Engine.Run(1, dt);
        // Axe wear and zombie health start at 100, so each drop reads directly as wear or damage
        // for one hit.
        axe.status = z.health = 100;
        p.weapon.StartAnimationAttack();
        // The collision is sent between the attack start and end, while the swing counts as a hit.
        p.weapon.weaponObj.SendMessage("OnCollisionEnter", new Collision(z.GetComponent<Collider>()));
        p.weapon.EndAnimationAttack();
        e[9] = 100 - axe.status;
        e[11] = 100 - z.health;
        Core.pis.inventory[0] = pistol;
        Engine.Run(1, dt);
        z.health = 100;
        p.weapon.Shoot();
        Object.FindObjectOfType<Bullet>().SendMessage("OnCollisionEnter", new Collision(z.GetComponent<Collider>()));
        e[10] = 100 - z.health;
        // Rounding to two places keeps float noise out of the equality checks.
        return e.Select(v => (float)System.Math.Round(v, 2)).ToArray();
    }

    [Fact]
    public void EachAbilityBoughtShowsWhereItIsRead()
    {
        Player p = PlayerKit.Scene();
        GameUI ui = Core.hud;
        ItemObject gun = Core.inventory.allItems[5], blade = Core.inventory.allItems[1];
        gun.prefab.GetComponent<RangedWeapons>().pointShot = gun.prefab.transform;
        gun.settingWeapon.particle = Engine.Prefab("Shot", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        gun.settingWeapon.bullet = Engine.Prefab("Bullet", typeof(Rigidbody), typeof(SphereCollider), typeof(Bullet));
        // Mask -1 lets the bullet and the blade hit every layer.
        gun.settingWeapon.bullet.GetComponent<Bullet>().mask = -1;
        blade.prefab.GetComponent<MeleeWeapon>().mask = -1;
        // Fixed 12-12 damage makes each hit exact before any ability bonus.
        gun.settingWeapon.damage = blade.settingWeapon.damage = new Count(12, 12);
        FastItem backpack = Give(22), helmet = Give(25);
        Core.pis.inventory.UseItem(backpack, false);
        Core.pis.inventory.UseItem(helmet, false);
        FastItem bread = Give(12, 5), pistol = Give(5), axe = Give(1);
        // The container at 30 m and the zombie at 40 m stand out of the player's reach; they are
        // only measured.
        ObjectInventory box = Container(new Vector3(0, 0, 30), 12, 18);
        SimpleZombie z = PlayerKit.Enemy<SimpleZombie>(new Vector3(0, 0, 40), 1000);
        Engine.Run(2, dt);
        // Before any purchase the stats are: health 100, armor 8, helmet wear 4, speed 6, roll 10
        // and 10, drop sum 100, 1 bread spent, 25 kg, axe wear 3, and 12 damage each.
        Assert.Equal(new[] { 100, 8, 4, 6, 10, 10, 100, 1, 25, 3, 12, 12f }, Effects(p, box, z, helmet, bread, backpack, pistol, axe));

        Core.pis.ability = new SafeInt(54);
        ui.ShowInventory();
        Menu().buttonHead[3].isOn = true;
        AbilitiesMenu am = Menu().menu[3].GetComponent<AbilitiesMenu>();
        for (int tab = 0; tab < 4; tab++)
        {
            am.clickType(tab);
            Engine.Run(1, dt);
            foreach (Ability a in am.typesGO[tab].GetComponentsInChildren<Ability>())
            {
                a.ClickAbility();
                // Buying repeats until the button hides, once the level is at maximum or the
                // points run out.
                while (am.infoAbility.btnBuy.activeSelf)
                    am.infoAbility.Buy();
            }
        }
        // 54 points buy every level of every ability with none left over.
        Assert.Equal(0, Core.pis.ability.Value);
        ui.CloseInventory();
        // Each value moves as its ability says: for example speed 6 becomes 7.2, the weight limit
        // goes from 25 to 37 and both damages from 12 to 15.
        Assert.Equal(new[] { 150, 10, 2.5f, 7.2f, 14, 6, 80, 0, 37, 1, 15, 15 }, Effects(p, box, z, helmet, bread, backpack, pistol, axe));
    }
}
