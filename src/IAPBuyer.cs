/*
 * Connects a UI element to one store product, showing its localized price at start and starting
 * its purchase through AppPurchaser when pressed.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class IAPBuyer : MonoBehaviour
{
    public string ProductId;
    public Text priceText;

    void Start()
    {
        if (!string.IsNullOrEmpty(ProductId))
        {
            priceText.text = AppPurchaser.Instance.GetPrice(ProductId);
        }
    }

    public void BuyProduct()
    {
        // For this one product, ShowAds returning false shows the already-subscribed dialog
        // instead.
        if (ProductId == "com.quarenorgames.casinokittytiptophit.no_ads_1_month")
        {
            if (!GameManager.instance.ShowAds())
            {
                AppPurchaser.Instance.AlreadySubscribed();
                return;
            }
        }

        if (!string.IsNullOrEmpty(ProductId))
        {
            AppPurchaser.Instance.BuyProduct(ProductId);
        }
    }
}
