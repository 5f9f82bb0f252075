/*
 * A plain class, not a component, that acts as the Unity IAP store listener. The constructor
 * registers the episode products and starts initialization, after which Unity IAP calls
 * OnInitialized, ProcessPurchase or the failure callbacks on this object. The controller and
 * extension provider are static, so every instance shares the last initialized store.
 * ProcessCompleted and ProcessFailed report outcomes to the shop screen, and interfaceManager is
 * refreshed once prices are known.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.Events;


public class MyIAPManager : IStoreListener {

    public iapmanager interfaceManager;
    public UnityEvent ProcessCompleted = new UnityEvent();
    public UnityEvent ProcessFailed = new UnityEvent();
    /// <summary>
    /// Null until OnInitialized runs; IsInitialized requires both fields.
    /// </summary>
    private static IStoreController m_StoreController; 
    private static IExtensionProvider m_StoreExtensionProvider;

    public const string biscuit = "biscuit"; 
    public const string burger = "burger"; 
    public const string tonsofcash = "tonsofcash"; 
    public const string biscuit_id = "com.dorvitor.darkthings.biscuit";
    public const string burger_id = "com.dorvitor.darkthings.burger";
    public const string tonsofcash_id = "com.dorvitor.darkthings.tonsofcash";
    public const string episode2_id = "com.dorvitor.darkthings.episode2";
    public const string episode2_G_id = "com.minerel.darkthings.episode2";
    public const string episode3_G_id = "com.minerel.darkthings.episode3";

    public const string episode2 = "episode2"; 
    public const string episode3 = "episode3";

    public MyIAPManager()
	{ 
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Only Android registers products, both non-consumable under Google Play IDs; on other
        // platforms the builder holds no products.
        if (Application.platform == RuntimePlatform.Android)
        {
            builder.AddProduct(episode2, ProductType.NonConsumable, new IDs { { episode2_G_id, GooglePlay.Name } });
            builder.AddProduct(episode3, ProductType.NonConsumable, new IDs { { episode3_G_id, GooglePlay.Name } });
        }
            

        // Initialization is asynchronous; the result arrives through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    { return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    /// <summary>
    /// Returns the store's localized price text, or an empty string before initialization or for a
    /// product that is not found.
    /// </summary>
    public string priceForItemWithId(string productId)
    {
        string outPrice = string.Empty;
        if (IsInitialized())
        {  
            Product product = m_StoreController.products.WithID(productId);
            if (product != null)
            {
                outPrice = product.metadata.localizedPriceString;
            }
        }

        return outPrice;
    }
    /// <summary>
    /// Starts an asynchronous purchase whose outcome later arrives through ProcessPurchase or
    /// OnPurchaseFailed. A missing or unavailable product raises ProcessFailed at once.
    /// </summary>
    public void BuyProductID(string productId)
    {
        try
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id)); 
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    ProcessFailed.Invoke();
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Explicit restore runs only on Apple players. Restored purchases come back through
        // ProcessPurchase, and a false result raises ProcessFailed.
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                if (result)
                {

                } else
                {
                    ProcessFailed.Invoke();
                }
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    // This is called when Unity IAP is ready for purchases. Controller is the Unity IAP interface to initiate purchases, Extensions is the store-specific set of additional features.
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: Completed!");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        // The shop screen registers itself as interfaceManager, so its price text is refreshed if
        // it is open when the store becomes ready.
        if (interfaceManager != null)
        {
            interfaceManager.updateInterface();
        }
    }
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Looks the product up again to read its currency code and localized price for the
        // analytics purchase event, with a quantity of one.
        Product prod = m_StoreController.products.WithID(args.purchasedProduct.definition.id);
        if (prod != null)
        {
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            eventValue.Add("af_currency", prod.metadata.isoCurrencyCode);
            eventValue.Add("af_revenue", prod.metadata.localizedPrice.ToString());
            eventValue.Add("af_quantity", "1");
            AppsFlyer.trackRichEvent("af_purchase", eventValue);
        }
        // Episodes are unlocked by the PlayerPrefs flags "ep2" and "ep3", which are written to
        // disk right away instead of waiting for a normal quit.
        if (string.Equals(args.purchasedProduct.definition.id, episode2, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("ep2", 1);
            PlayerPrefs.Save();
        }
        if (string.Equals(args.purchasedProduct.definition.id, episode3, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("ep3", 1);
            PlayerPrefs.Save();
        }

        ProcessCompleted.Invoke();
        // Complete tells Unity IAP that the purchase is fully handled, so it is not delivered
        // again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {

        // ProcessFailed lets the shop screen hide its loader.
        ProcessFailed.Invoke();
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",product.definition.storeSpecificId, failureReason));
    }
}
