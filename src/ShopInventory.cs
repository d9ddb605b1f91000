/*
 * Shop container that generates its stock right after base start-up and opens the shop view with
 * the player's inventory beside this shop.
 */
using UnityEngine;

public class ShopInventory : ObjectInventory
{
    public override void Start()
    {
        base.Start();

        //generate
        GenerateItems();
    }

    public override void ShowInventory()
    {
        GameUI.statusHUD = GameUI.StatusHUD.inventoru;
        Core.hud.SetStatusHUD();
        Core.hud.inventory.GetComponent<MenuGame>().ShowShop();
        Core.hud.inventory.GetComponent<MenuGame>().getShop().Show(Core.pis.inventory, this);
    }
}
