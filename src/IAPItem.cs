/*
 * One store product's id, type, price and value; consumables credit value as coins.
 */
using UnityEngine;
using UnityEngine.Purchasing;

[System.Serializable]
public class IAPItem
{
    public string productID;
    public ProductType productType;
    public float price;
    public int value;
}
