/*
 * A shop group holding its entries and the timer given to their orders.
 */
using UnityEngine;

[System.Serializable]
public class MainItem : ShopItem {
	public float leadTime;
	public ShopItem[] item;
}
