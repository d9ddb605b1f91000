/*
 * Keeps the HUD's Purchase buttons, initializes the Unity IAP store once with their products
 * (C_PRODUCTS consumable, NC_PRODUCTS non-consumable), gives each button its price when the store
 * is ready, buys a product by id and hands each processed purchase to the buttons' events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// One shared instance is used; purchases must be filled before InitializePurchasing, because the
/// builder reads them only then.
/// </summary>
public class PurchaseManager : IStoreListener
{
    public static PurchaseManager instance = new PurchaseManager();
    public static event Action<PurchaseEventArgs> OnPurchaseConsumable;
    public static event Action<PurchaseEventArgs> OnPurchaseNonConsumable;

    public List<Purchase> purchases = new List<Purchase>();

    /// <summary>
    /// Stays null until OnInitialized, so GetPrice and BuyConsumable give nothing before the store
    /// is ready.
    /// </summary>
    IStoreController controller;
    /// <summary>
    /// Stops a second Initialize while one is pending; both callbacks clear it, so a failed start
    /// can be tried again.
    /// </summary>
    bool initializing = false;

    public void InitializePurchasing()
    {
        if (controller != null || initializing)
        {
            return;
        }
        initializing = true;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (Purchase p in purchases)
        {
            // One Purchase may add a consumable id, a non-consumable id, both or neither.
            if (!string.IsNullOrEmpty(p.C_PRODUCTS))
            {
                builder.AddProduct(p.C_PRODUCTS, ProductType.Consumable);
            }
            if (!string.IsNullOrEmpty(p.NC_PRODUCTS))
            {
                builder.AddProduct(p.NC_PRODUCTS, ProductType.NonConsumable);
            }
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public string GetPrice(string id)
    {
        if (controller == null)
        {
            return string.Empty;
        }
        Product product = controller.products.WithID(id);
        // An id the store does not know gives an empty price, as an uninitialized store does.
        return product == null ? string.Empty : product.metadata.localizedPriceString;
    }

    public void BuyConsumable(string id)
    {
        if (controller == null)
        {
            Debug.Log("BuyProduct FAIL. Not initialized.");
            return;
        }
        Product product = controller.products.WithID(id);
        // Any product the store lists as available to purchase is started here, whatever its type.
        if (product != null && product.availableToPurchase)
        {
            controller.InitiatePurchase(product);
        }
        else
        {
            Debug.Log("BuyProduct FAIL. Not purchasing product: " + id);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        initializing = false;
        // Each Purchase's Start runs only once the controller is set, so prices can be read from
        // it.
        foreach (Purchase p in purchases)
        {
            p.Start();
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        initializing = false;
        Debug.Log("OnInitializeFailed InitializationFailureReason: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Non-consumables go to the other event, and with no subscriber the purchase still goes
        // through.
        if (args.purchasedProduct.definition.type == ProductType.Consumable)
        {
            if (OnPurchaseConsumable != null)
            {
                OnPurchaseConsumable(args);
            }
        }
        else if (OnPurchaseNonConsumable != null)
        {
            OnPurchaseNonConsumable(args);
        }
        // Complete is returned straight after the events run, so the store counts the purchase as
        // finished whether or not anyone handled it.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.id, failureReason));
    }
}
