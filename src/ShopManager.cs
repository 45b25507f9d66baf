/*
 * Buys products through the shared Purchaser and applies each completed purchase: consumables add
 * their value to saved coins, non-consumables set the remove_ads flag, and subscriptions change
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps one handler attached while the shop is
    /// active.
    /// </summary>
    void OnEnable()
    {
        Purchaser.instance.onItemPurchased += OnItemPurchased;
    }

    public void OnBuyProduct(int index)
    {
        Purchaser.instance.BuyProduct(index);
    }

    private void OnItemPurchased(IAPItem item ,int index)
    {
        if (item.productType == ProductType.Consumable)
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + item.value);
            ShowCoins.instance.UpdateCoins();
        }
        else if (item.productType == ProductType.NonConsumable)
        {
            PlayerPrefs.SetString("remove_ads", "true");
        }
        else if (item.productType == ProductType.Subscription)
        {

        }


    }

    void OnDisable()
    {

        Purchaser.instance.onItemPurchased -= OnItemPurchased;
    }
}
