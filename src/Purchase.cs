/*
 * Binds one UI element to store products. It subscribes to PurchaseManager's static consumable and
 * non-consumable events and fires onPurchased when a completed purchase's id matches C_PRODUCTS or
 * NC_PRODUCTS respectively. Start shows a price, and OnDestroy unsubscribes and drops the object
 * from the manager's purchases list.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using UnityEngine.Purchasing;
using UnityEngine.UI;
public class Purchase : MonoBehaviour {

    public string NC_PRODUCTS;
    public string C_PRODUCTS;

    public Text price;
    public UnityEvent onPurchased;
    public bool isActive = true;

    public void Awake()
    {
        // Subscribing in Awake makes the handlers live before Start. Both must be removed in
        // OnDestroy, because the static events hold references to this object.
        PurchaseManager.OnPurchaseConsumable += PurchaseManager_OnPurchaseConsumable;
        PurchaseManager.OnPurchaseNonConsumable += PurchaseManager_OnPurchaseNonConsumable;
    }

    public void Start()
    {
        if(price != null)
        {
            if(C_PRODUCTS != string.Empty)
            {
                price.text = PurchaseManager.instance.GetPrice(C_PRODUCTS);
            }

            // This is checked after the consumable id, so if both ids are filled in, the label
            // ends up showing the non-consumable price.
            if (NC_PRODUCTS != string.Empty)
            {
                price.text = PurchaseManager.instance.GetPrice(NC_PRODUCTS);
            }
        }
    }

    void PurchaseManager_OnPurchaseNonConsumable(PurchaseEventArgs args)
    {
        var id = args.purchasedProduct.definition.id;
        if (id == NC_PRODUCTS)
        {
            Debug.Log("You product: " + id);
            Purchased();
        }

    }

    private void PurchaseManager_OnPurchaseConsumable(PurchaseEventArgs args)
    {
        var id = args.purchasedProduct.definition.id;
        if (id == C_PRODUCTS)
        {
            Debug.Log("You product: " + id);
            Purchased();
        }
    }

    public void ClickBuy()
    {
        PurchaseManager.instance.BuyConsumable(C_PRODUCTS);
    }

    void Purchased()
    {
        onPurchased.Invoke();
    }

    public void OnDestroy()
    {
        if (PurchaseManager.instance.purchases.Contains(this))
            PurchaseManager.instance.purchases.Remove(this);

        PurchaseManager.OnPurchaseConsumable -= PurchaseManager_OnPurchaseConsumable;
        PurchaseManager.OnPurchaseNonConsumable -= PurchaseManager_OnPurchaseNonConsumable;
    }
}
