/*
 * Exposes the most recently awakened instance so purchases can refresh its Text with saved coins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class ShowCoins : MonoBehaviour
{

    public static ShowCoins instance;

    void Awake()
    {
        instance = this;
    }

    public void UpdateCoins()
    {
        gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt("Coins").ToString();
    }
}
