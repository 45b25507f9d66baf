using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Lives on from the Splash scene, so the menu and the game both reach it. CheckAds shows an
/// interstitial unless remove-ads was bought (ShopManager stores "true" under "remove_ads").
/// </summary>
public class AdsManager : MonoBehaviour
{
	public static AdsManager instance;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	public void CheckAds()
	{
		if (PlayerPrefs.GetString("remove_ads") != "true")
			Advertisement.Show();
	}
}
