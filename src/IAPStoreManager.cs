/*
 * Start initializes Unity Purchasing with this object as listener, and BuyConsumable uses the
 * controller it returns, so a purchase needs Start to have run.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the coin packs as consumables; OnPackPurchased fires only for a paid purchase.
/// </summary>
public class IAPStoreManager : Singleton<IAPStoreManager>, IStoreListener
{
    public enum Packs
    {
        Pack1,
        Pack2,
        Pack3
    }

    public Action<Packs> OnPackPurchased = delegate { };

    private IStoreController _storeController;

    private void Start()
    {
        _storeController = UnityPurchasing.Initialize(this);
    }

    public void BuyConsumable(Packs pack)
    {
        // The product id is the enum name, e.g. Packs.Pack2 asks for "Pack2", so store ids must
        // match these names exactly.
        _storeController.InitiatePurchase(pack.ToString());
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Enum.Parse throws ArgumentException for an id that names no Packs member.
        OnPackPurchased((Packs)Enum.Parse(typeof(Packs), e.purchasedProduct.id));
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of " + product.id + " failed: " + reason);
    }
}
