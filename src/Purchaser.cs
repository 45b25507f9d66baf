using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Holds the shop's items, filled by the scene, and asks the store to buy them. onItemPurchased is
/// raised only when the store answers paid.
/// </summary>
public class Purchaser : MonoBehaviour
{
	public static Purchaser instance;
	public IAPItem[] items;
	public event System.Action<IAPItem, int> onItemPurchased;

	void Awake()
	{
		instance = this;
	}

	public void BuyProduct(int index)
	{
		IAPItem item = items[index];
		if (Store.Purchase(item.productID) && onItemPurchased != null)
			onItemPurchased(item, index);
	}
}
