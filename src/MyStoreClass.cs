/*
 * Wraps Unity IAP in one persistent store object. The first instance becomes the shared Instance
 * and survives scene loads. Start registers six consumable products and initializes Unity
 * Purchasing with this object as listener. After OnInitialized stores the controller and extension
 * provider, BuyProduct can start a purchase and save the caller's callback. ProcessPurchase or
 * OnPurchaseFailed later report the result through that one saved callback, while BuyProduct calls
 * made before initialization only log.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class MyStoreClass : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so they are shared by every instance; IsInitialized needs both to be set.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    public static MyStoreClass Instance;

    public Product[] Products;

    /// <summary>
    /// Holds only the callback from the latest started purchase, so a second BuyProduct before the
    /// first finishes sends both results to the newer handler.
    /// </summary>
    Action<bool,Product> successHandler;

    string free_button_01 = "free_button_01";
    string free_button_02 = "free_button_02";
    string free_button_03 = "free_button_03";
    string free_button_04 = "free_button_04";
    string free_button_05 = "free_button_05";
    string free_button_06 = "free_button_06";

    private void Awake()
    {
        // A later copy removes only this component, and the static Instance keeps pointing at the
        // first one.
        if (MyStoreClass.Instance != null)
        {
            Destroy(this);
            return;
        }
        MyStoreClass.Instance = this;
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        InitializePurchasing();
    }

    public void InitializePurchasing()
    {
        // Makes repeated calls do nothing once OnInitialized has stored both objects.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        var googlePlayConfiguration = builder.Configure<IGooglePlayConfiguration>();
        googlePlayConfiguration.SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        builder.AddProduct(free_button_01, ProductType.Consumable);
        builder.AddProduct(free_button_02, ProductType.Consumable);
        builder.AddProduct(free_button_03, ProductType.Consumable);
        builder.AddProduct(free_button_04, ProductType.Consumable);
        builder.AddProduct(free_button_05, ProductType.Consumable);
        builder.AddProduct(free_button_06, ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyProduct(Product product, Action<bool, Product>_successHandler)
    {
        try
        {
            if (IsInitialized())
            {
                // Products with availableToPurchase false are refused here, and no callback is
                // invoked.
                if (product != null && product.availableToPurchase)
                {
                    Logger.Log($"Purchasing product asychronously: '{product.definition.id}'");
                    successHandler = _successHandler;
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Logger.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
               Logger.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
           Logger.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }
    #region IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // When controller.products is null nothing is stored, so IsInitialized stays false and
        // every BuyProduct only logs.
        if (controller.products != null)
        {
            this.Products = controller.products.all;

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Logger.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Reports success to the saved callback and returns Complete, so the store treats the
    /// consumable as delivered once the callback returns.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (successHandler != null)
        {
            successHandler(true, args.purchasedProduct);
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }
    /// <summary>
    /// Reports failure to the same saved callback before logging the store-specific id and reason.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (successHandler != null)
        {
            successHandler(false, product);
        }

        Logger.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
    #endregion
}
