using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the store connection outlives this component; a recreated Purchaser finds it
    /// already set and does not initialize again.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Once OnInitialized has stored the controller, later calls and their SKU lists are ignored.
    /// </summary>
    public void SetIAP(List<string> listSKUs)
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing(listSKUs);
        }
    }



    private void InitializePurchasing(List<string> listSKUs)
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Every SKU is registered as Consumable. Consumables are not restored by the store, so
        // each purchase must be granted when ProcessPurchase runs.
        for (int i = 0; i < listSKUs.Count; i++)
        {
            builder.AddProduct(listSKUs[i], ProductType.Consumable);

        }

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable(string SKU)
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(SKU);
    }


    /// <summary>
    /// An unknown or unavailable product is only logged; no purchase callback follows. When not
    /// initialized, an analytics event is also sent.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
            FirebaseDatabaseClient.Instance.clickAddEventAnalytic("PLAYER_SHOP_INIT_FAIL", "BuyProductID FAIL. Not initialized.");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// Only logged. The controller stays null, so the next SetIAP call tries to initialize again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Routes the purchase to the first active popup, checked in this order; ShopPopup is the
    /// fallback and must exist by then. The remove-ads path adds 2 donate points before handing
    /// off.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (SelectCharacterDetailPopup.Instance != null && SelectCharacterDetailPopup.Instance.isActiveAndEnabled)
        {
            SelectCharacterDetailPopup.Instance.ProcessPurchase(args);
        }
        else if (RemoveAdsPopup.Instance != null && RemoveAdsPopup.Instance.isActiveAndEnabled)
        {
            Config.AddDonate_IAP_Ingame_Point(2);
            RemoveAdsPopup.Instance.ProcessPurchase(args);
        }
        else if (DonateNextHeroPopup.Instance != null && DonateNextHeroPopup.Instance.isActiveAndEnabled)
        {
            DonateNextHeroPopup.Instance.ProcessPurchase(args);
        }
        else
        {
            ShopPopup.Instance.ProcessPurchase(args);
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        // Reports storeSpecificId, the store-side id, not the general product id used to buy.
        FirebaseDatabaseClient.Instance.clickAddEventAnalytic("PLAYER_SHOP_FAIL", product.definition.storeSpecificId, failureReason);
    }
}
