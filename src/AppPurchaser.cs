using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Registers the Play Store product lists with Unity IAP, validates each receipt, then credits
/// chips or sets the ad-free end date by matching the product id.
/// </summary>
public class AppPurchaser : MonoBehaviour, IStoreListener
{
    public static AppPurchaser Instance;

    /// <summary>
    /// Static so the store connection outlives this component; Start skips initialization when an
    /// earlier instance already set it.
    /// </summary>
    static IStoreController m_StoreController;
    static IExtensionProvider m_StoreExtensionProvider;
    public GameObject inAppUi;

    [Header("Consumable Product")]
    public List<StoreIds> ConsumablePlayStoreIds = new List<StoreIds>();
    public List<StoreIds> ConsumableAppStoreIds = new List<StoreIds>();

    [Space(10)]
    [Header("Subscription Product")]
    public List<StoreIds> SubscriptionsPlayStoreIds = new List<StoreIds>();
    public List<StoreIds> SubscriptionsAppStoreIds = new List<StoreIds>();

    // Use this for initialization
    void Awake()
    {
        // The first instance wins; later copies leave Instance pointing at the first one.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }

    }

    private void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < ConsumablePlayStoreIds.Count; i++)
        {
            builder.AddProduct(ConsumablePlayStoreIds[i].Id, ProductType.Consumable);
        }
        for (int i = 0; i < SubscriptionsPlayStoreIds.Count; i++)
        {
            builder.AddProduct(SubscriptionsPlayStoreIds[i].Id, ProductType.Subscription);
        }

        // Initialization is asynchronous; purchases and prices depend on OnInitialized having set
        // both static fields.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Opens the progress dialog first; every failure path re-enables its OK button so it can be
    /// closed.
    /// </summary>
    public void BuyProduct(string productId)
    {
        InAppUIManager.Instance.progressDialog.SetActive(true);
        BuyProductID(productId);
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // WithID returns null for an id that was not added in InitializePurchasing.
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
            else
            if (InAppUIManager.Instance != null)
            {
                InAppUIManager.Instance.OnChangeProgressText("Purchase Failed");
                InAppUIManager.Instance.dialog.okayButton.interactable = true;
            }
        }
        else
        if (InAppUIManager.Instance != null)
        {
            InAppUIManager.Instance.OnChangeProgressText("Purchase Failed");
            InAppUIManager.Instance.dialog.okayButton.interactable = true;
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... stop restoring.
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Fetch the Apple store-specific subsystem.
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
            });
        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
        }
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }


    /// <summary>
    /// Validate throws IAPSecurityException for a receipt that fails the check, and then nothing is
    /// credited.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool validPurchase = true;


        // Prepare the validator with the secrets we prepared in the Editor
        // obfuscation window.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);

        try
        {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(args.purchasedProduct.receipt);
        }
        catch (IAPSecurityException)
        {
            validPurchase = false;
        }

        if (!validPurchase && InAppUIManager.Instance != null)
        {
            InAppUIManager.Instance.OnChangeProgressText("Purchase Failed");
            InAppUIManager.Instance.dialog.okayButton.interactable = true;
        }

        if (validPurchase)
        {

            // Ids are compared ordinally, so case matters. Each matching list entry grants once,
            // so an id listed twice grants twice.
            for (int i = 0; i < ConsumablePlayStoreIds.Count; i++)
            {
                if (String.Equals(args.purchasedProduct.definition.id, ConsumablePlayStoreIds[i].Id, StringComparison.Ordinal))
                {
                    OnConsumableBuySuccess(ConsumablePlayStoreIds[i].price);
                }
            }
            for (int i = 0; i < SubscriptionsPlayStoreIds.Count; i++)
            {
                if (String.Equals(args.purchasedProduct.definition.id, SubscriptionsPlayStoreIds[i].Id, StringComparison.Ordinal))
                {
                    OnSubscriptionsBuySuccess();
                }
            }
        }

        // Returned for valid and invalid receipts alike, so Unity IAP treats the purchase as
        // finished and does not deliver it again.
        return PurchaseProcessingResult.Complete;
    }



    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (InAppUIManager.Instance != null)
        {
            InAppUIManager.Instance.OnChangeProgressText("Purchase Failed");
            InAppUIManager.Instance.dialog.okayButton.interactable = true;
        }
    }

    /// <summary>
    /// Call only after OnInitialized has run, and only with a registered id.
    /// </summary>
    public string GetPrice(string productId)
    {
        return m_StoreController.products.WithID(productId).metadata.localizedPriceString;
    }

    /// <summary>
    /// price is the chip amount from the StoreIds entry, added to the balance. For example, 1000 on
    /// a balance of 500 gives 1500.
    /// </summary>
    private void OnConsumableBuySuccess(int price)
    {
        GameManager.instance.user.chips += price;
        GameManager.instance.SetPlayerChips(GameManager.instance.user.chips);

        // Keeps the home menu balance in step with the new total.
        FindObjectOfType<HomeMenuUI>().SetUserChipsString();

        if (InAppUIManager.Instance != null)
        {
            InAppUIManager.Instance.SetUserChipsString();
            InAppUIManager.Instance.OnChangeProgressText("Purchase Successfull\nCongratulations...\nYou get " + price + " Chips");
            InAppUIManager.Instance.dialog.okayButton.interactable = true;
        }
    }

    private void OnSubscriptionsBuySuccess()
    {
        // The end date is 30 days from the local clock, not added to any time left. Buying with 10
        // days left gives 30 days, not 40.
        PlayerPrefsUtility.SetDateTime("subdate", DateTime.Now.AddDays(30));
        if (InAppUIManager.Instance != null)
        {
            InAppUIManager.Instance.OnChangeProgressText("Purchase Successfull\nCongratulations...\nPlay Without ads for 1 month");
            InAppUIManager.Instance.dialog.okayButton.interactable = true;

            GoogleAd ad = FindObjectOfType<GoogleAd>();
            ad.ShowBanner();
        }
    }

    /// <summary>
    /// Shown instead of starting a purchase while ads are already off.
    /// </summary>
    public void AlreadySubscribed()
    {
        if (InAppUIManager.Instance != null)
        {
            InAppUIManager.Instance.progressDialog.SetActive(true);
            InAppUIManager.Instance.OnChangeProgressText("Already Purchase");
            InAppUIManager.Instance.dialog.okayButton.interactable = true;
        }
    }
}
