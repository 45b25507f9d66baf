// Stand-in for the ad service: no ads are fetched or drawn; each interstitial asked for is
// counted and told to the player.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static int shownCount;

		public static void Show()
		{
			shownCount++;
			Engine.Notice("ad: interstitial shown");
		}
	}
}
