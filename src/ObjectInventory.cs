/*
 * A world container the player can open when nearby. Each frame it checks the player's distance,
 * registers itself with the player and toggles its outline. Using it opens the shared inventory
 * menu with this container beside the player's inventory. When randomGenerate is set, the first
 * opening waits timeWaitOpen through the player's using action. It then fills the contents by
 * weighted picks from a FastItemGenerateConfig on the same object, plus an optional coin stack.
 */
using UnityEngine;

/// <summary>
/// One row of a loot table: an index into the item catalogue, a weight from 0 to 100, and how many
/// more times the item may drop.
/// </summary>
[System.Serializable]
public class FastItemGenerate
{
 
       public int index;
       [Range(0, 100)]
       public int probability;
       public int maxCount=1;
    public FastItemGenerate()
    {

    }
    public  FastItem GetFastItem()
    {
        return Core.inventory.allItems[index].GetFastItem();
    }
}
public class ObjectInventory : BaseInventory, IUsable
{
    public bool _CombineWithOther = false;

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
    public BaseInventory.Count count;
    public Outline outline;
    public bool use;
    public bool randomGenerate;
    /// <summary>
    /// This stays null without a FastItemGenerateConfig, and random generation needs one.
    /// </summary>
    FastItemGenerateConfig itemConfig;
    public bool initGenerate;
    public float minDistance = 3;
    public bool visible = true;
    public bool combine = true;
    public bool generateCoins = true;
    public BaseInventory.Count coinsRnd = new BaseInventory.Count(30, 100);
    public float timeWaitOpen=1f;
    public override void Start()
    {
        
        if (GetComponent<FastItemGenerateConfig>())
        {
           itemConfig= GetComponent<FastItemGenerateConfig>();    
        }
        base.Start();
        outline = GetComponent<Outline>();
    }
    public void Show(bool value)
    {
        if (outline != null)
        {
            if (value != this.outline.enabled)
            {
                this.outline.enabled = value;
            }
        }
    }
    [ContextMenu("Generate random items")]
    public void GenerateItems()
    {
        items.Clear();
        int count = this.count.GetValue();
        for (int i = 0; i < count; i++)
        {
            // Weighted pick: with adjusted weights 30 and 70 the roll runs 0–99, so rolls 0–30
            // pick the first entry and 31–99 the second. The sum is recomputed on each pass
            // because spent entries drop out.
            int probability = Random.Range(0, GetSum());
            int sum = 0;
            for(int l=0;l<itemConfig.items.Count;l++)
            {
               
                // Entries with weight 0 or no remaining count are skipped both here and in GetSum,
                // so the roll and the running sum cover the same entries. If every entry is
                // skipped, the roll is 0 and nothing is added.
                if (itemConfig.items[l].probability==0|| itemConfig.items[l].maxCount==0)
                {
                    continue;
                }
                sum += Core.pis.probilityDropUpAbility.GetValue(itemConfig.items[l].probability);
                if (probability<= sum)
                {
                    FastItem item = itemConfig.items[l].GetFastItem();
                    AddItem(item, combine);
                    // This decrements the config component's own row, so the limit carries over to
                    // later generations on this object.
                    itemConfig.items[l].maxCount--;
                    break;
                }
            }
            
        }
        if (generateCoins)
        {
            // Entry 61 of the catalogue gets its count from coinsRnd, and a count of 0 adds
            // nothing.
            FastItem itemFast = Core.inventory.allItems[61].GetFastItem();
            itemFast.count = coinsRnd.GetValue();
            if (itemFast.count > 0)
                AddItem(itemFast, true);
            
        }
        initGenerate = true;
    }
    public int GetSum()
    {
        int sum = 0;
        foreach(FastItemGenerate item in itemConfig.items)
        {
            if (item.probability == 0 || item.maxCount == 0)
            {
                continue;
            }
            sum += Core.pis.probilityDropUpAbility.GetValue(item.probability);
        }
        return sum;
    }
    public void  Use()
    {
        if (Core.player.PlayerStates != Player.States.Defolt)
            return;
        if (GetComponent<InventoryNetwork>())
        { 
            GetComponent<InventoryNetwork>().SetBusy(true);
        }
        // Only the first opening goes through the timed using action; later openings show the
        // contents at once.
        if (!initGenerate)
        {
            Core.player.StartUsing(ShowObjectInventory, timeWaitOpen, transform);
        }
        else
            ShowObjectInventory();

    }
    public void ShowObjectInventory()
    {
            if (randomGenerate && !initGenerate)
            {
                GenerateItems();
            }
            ShowInventory();

    }
    public override void ShowInventory()
    {
        Core.sound.AudioOpen();
        GameUI.statusHUD = GameUI.StatusHUD.inventoru;
        Core.hud.SetStatusHUD();
        // This container is wrapped so the inventory menu can show it beside the player's own
        // inventory.
        OtherCombineInventory otherInventory = new OtherCombineInventory();
        otherInventory.AddInventory(this);
        Core.hud.inventory.GetComponent<MenuGame>().getInventory().Show(Core.pis.inventory,otherInventory);
        Core.hud.inventory.GetComponent<MenuGame>().ShowInventory();
        Core.player.SetCameraInventory(true);
    }
    public override void Update()
    {
       base.Update();
        FindPlayer();
    }
    public void FindPlayer()
    {
        if (Core.player != null && visible)
        {
            float dis = (Core.player.transform.position - transform.position).magnitude;
            // Inside minDistance the container registers with the player and lights its outline;
            // outside it unregisters and hides the outline.
            if (dis <= minDistance)
            {
                Core.player.AddObjects(gameObject);
                Show(true);
            }
            else
            {
                Core.player.RemoveObjects(gameObject);
                Show(false);
            }

        }
        // A hidden container that is not in use is removed from the player's list and loses its
        // outline.
        if (!visible && !use)
        {
            if (Core.player != null)
            {
                Core.player.RemoveObjects(gameObject);
            }
            Show(false);
        }
    }
}
