/*
 * Combines several object inventories into one target the player can loot as a single container.
 * Item queries and changes go across the containers in list order: items() merges their contents,
 * while AddItem and DeleteItem stop at the first container that accepts. Use runs only in the
 * player's default state. If any container has not generated its items yet, it asks the player to
 * use the object for the summed wait time, with ShowObjectInventory as the callback; otherwise it
 * opens at once. ShowObjectInventory fills the containers that still need random loot, then
 * ShowInventory switches the HUD and gives the menu the player's inventory beside this combined
 * one.
 */
using UnityEngine;
using System.Collections.Generic;

public class OtherCombineInventory : IUsable
{
    /// <summary>
    /// Public backing field shown next to the property; the constructor also sets it to true.
    /// </summary>
    public bool _CombineWithOther = true;
    public bool CombineWithOther
    {
        get
        {
            return _CombineWithOther;
        }
        set
        {
            _CombineWithOther = value;
        }
    }
    /// <summary>
    /// The list order decides which container gets new items first and which container's name is
    /// shown.
    /// </summary>
    public List<ObjectInventory> inventories = new List<ObjectInventory>();
    /// <summary>
    /// Use recomputes this on every call. It stays true only when every container has already
    /// generated its items, and ShowObjectInventory reads it to skip generation.
    /// </summary>
    public bool initGenerate;

    public OtherCombineInventory()
    {
        inventories = new List<ObjectInventory>();
        CombineWithOther = true;
    }

    /// <summary>
    /// Sum of the containers' waits; for example, containers taking 1.5 s and 2 s give 3.5 s. An
    /// empty list gives 0.
    /// </summary>
    public float timeWaitOpen
    {
        get
        {
            float time = 0;
            foreach (var item in inventories)
            {
                time += item.timeWaitOpen;
            }
            return time;
        }
    }

    public void AddInventory(ObjectInventory inv)
    {
        inventories.Add(inv);
    }

    /// <summary>
    /// Remove drops only the first occurrence, so a container added twice stays in the list once.
    /// </summary>
    public void RemoveInventory(ObjectInventory inv) {
        if (inventories.Contains(inv))
        {
            inventories.Remove(inv);
        }
    }


    public void Dispose()
    {
        inventories.Clear();
    }

    /// <summary>
    /// Builds a new list on each call, so adding to or removing from the result leaves the
    /// containers' own lists unchanged.
    /// </summary>
    public List<FastItem> items()
    {
       
        List<FastItem> allItems = new List<FastItem>();
        foreach (var inv in inventories)
        {
            foreach (var item in inv.items)
            {
                allItems.Add(item);
            }
        }
        return allItems;
    }
    
    /// <summary>
    /// Only a combination of exactly one container has a name; zero or several containers give an
    /// empty string. Known English names are replaced by Chinese display text and written back into
    /// the container's nameShow, so later reads return the replacement directly. Matches are exact
    /// and case-sensitive, which is why some names are tested in two spellings.
    /// </summary>
    public string nameShow
    {
        get
        {
            if (inventories.Count == 1)
            {
                if(inventories[0].nameShow == "Cupboard") //衣柜
                {
                    inventories[0].nameShow = "衣柜";
                }
                if (inventories[0].nameShow == "Vending Machine") //自动售货机
                {
                    inventories[0].nameShow = "自动售货机";
                }
                if (inventories[0].nameShow == "Case")
                {
                    inventories[0].nameShow = "箱子";
                }
                if (inventories[0].nameShow == "Ammo")   //弹药箱
                {
                    inventories[0].nameShow = "弹药箱";
                }
                if (inventories[0].nameShow == "AirDrop")
                {
                    inventories[0].nameShow = "空投";
                }
                if (inventories[0].nameShow == "Loot")
                {
                    inventories[0].nameShow = "战利品";
                }
                //怪物

                //掠夺者
                if (inventories[0].nameShow == "Raider")
                {
                    inventories[0].nameShow = "掠夺";
                }
                //僵尸
                if (inventories[0].nameShow == "Zombie")
                {
                    inventories[0].nameShow = "僵尸";
                }
                if (inventories[0].nameShow == "Boomer")
                {
                    inventories[0].nameShow = "粉碎者";
                }
                if (inventories[0].nameShow == "Splitter")
                {
                    inventories[0].nameShow = "呕吐僵尸";
                }
                if (inventories[0].nameShow == "Spitter Boomer" || inventories[0].nameShow == "Spitter boomer")
                {
                    inventories[0].nameShow = "强力粉碎者";
                }
                if (inventories[0].nameShow == "Tank")
                {
                    inventories[0].nameShow = "冲锋者";
                }
                if (inventories[0].nameShow == "Zombie Boss" || inventories[0].nameShow == "Zombie boss")
                {
                    inventories[0].nameShow = "僵尸王";
                }
                //掠夺者
                if (inventories[0].nameShow == "Raider tank" || inventories[0].nameShow == "Raider Tank")
                {
                    inventories[0].nameShow = "重装掠夺者";
                }
                if (inventories[0].nameShow == "Raider Boss" || inventories[0].nameShow == "Raider boss")
                {
                    inventories[0].nameShow = "掠夺者首领";
                }
                //突变体
                if (inventories[0].nameShow == "Mutant")
                {
                    inventories[0].nameShow = "突变体";
                }
                if (inventories[0].nameShow == "Mutant Tank" || inventories[0].nameShow == "Mutant tank")
                {
                    inventories[0].nameShow = "重型突变体";
                }
                if (inventories[0].nameShow == "Mutant Jumper" || inventories[0].nameShow == "Mutant jumper")
                {
                    inventories[0].nameShow = "迅捷突变体";
                }
                if (inventories[0].nameShow == "MutantSubmariner")
                {
                    inventories[0].nameShow = "潜行突变体";
                }
                if (inventories[0].nameShow == "Mutant Jumper High")
                {
                    inventories[0].nameShow = "高级迅捷突变体";
                    
                }
                if (inventories[0].nameShow == "Boss Mutant" || inventories[0].nameShow == "Boss mutant")
                {
                    inventories[0].nameShow = "突变体领主";
                }
                UnityEngine.Debug.Log("mmmm1111" + inventories[0].nameShow);
                return inventories[0].nameShow;
            }
            return string.Empty;
        }
    }


    /// <summary>
    /// True as soon as any container's list holds the item; an empty list gives false.
    /// </summary>
    public bool Contains(FastItem item)
    {
        foreach (var inv in inventories)
        {
            if (inv.items.Contains(item))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Tries the containers in order and passes true as the second argument. The first container
    /// that accepts ends the loop, so the item lands in at most one container; the result is false
    /// when none accepts or the list is empty.
    /// </summary>
    public bool AddItem(FastItem item)
    {
        foreach (var inv in inventories)
        {
            if (inv.AddItem(item, true))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Stops after the first container that reports a deletion, so the same item in a later
    /// container stays.
    /// </summary>
    public void DeleteItem(FastItem item)
    {
        foreach (var inv in inventories)
        {
            if (inv.DeleteItem(item))
                return;
        }
    }

    public void Show(bool value)
    {
        foreach (var inv in inventories)
        {
            inv.Show(value);
        }
    }

    /// <summary>
    /// Calls made while the player is in any state other than Defolt are ignored.
    /// </summary>
    public void Use()
    {
        if (Core.player.PlayerStates != Player.States.Defolt)
            return;
        // Starts true and is cleared if any container is still ungenerated; with an empty list it
        // stays true, so the inventory opens immediately.
        initGenerate = true;
        foreach (var inv in inventories)
        {
            if (inv.initGenerate == false)
                initGenerate = false;
        }

        if (!initGenerate)
        {
            // Delayed path: the player's using action gets the summed wait and calls
            // ShowObjectInventory when it ends.
            Core.player.StartUsing(ShowObjectInventory, timeWaitOpen, Core.player.transform);
        }
        else
        {
            ShowObjectInventory();
        }
    }

    public void ShowObjectInventory()
    {
        // When the flag is set, every container has already generated its items and the loop is
        // skipped. Otherwise only containers marked randomGenerate that are still ungenerated get
        // new items.
        if(initGenerate == false)
            foreach (var inv in inventories)
            {
                if (inv.randomGenerate && inv.initGenerate == false)
                    inv.GenerateItems();
            }
        ShowInventory();
    }

    /// <summary>
    /// Order: open sound, HUD status, HUD refresh, fill the menu with the player's inventory and
    /// this combined one, show it, then switch the camera.
    /// </summary>
    public void ShowInventory()
    {
        Core.sound.AudioOpen();//播放声音
        GameUI.statusHUD = GameUI.StatusHUD.inventoru;
        Core.hud.SetStatusHUD();
        Core.hud.inventory.GetComponent<MenuGame>().getInventory().Show(Core.pis.inventory, this);
        Core.hud.inventory.GetComponent<MenuGame>().ShowInventory();
        Core.player.SetCameraInventory(true);
    }
}
