// Stand-in for the billing service (Unity IAP, UnityEngine.Purchasing): the product types and a
// store that answers every purchase unpaid. Only a test's own call (internal, seen by the tests
// alone) can make it answer paid.
namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public static class Store
	{
		internal static bool paysForTest;

		/// <summary>Asks the store to buy a product; true only when the store answers paid.</summary>
		public static bool Purchase(string productId)
		{
			bool paid = paysForTest;
			Engine.Notice("store: " + productId + (paid ? " paid" : " not paid"));
			return paid;
		}
	}
}
