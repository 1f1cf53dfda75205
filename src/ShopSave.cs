/*
 * Saved group state: a cUse index and one Item per entry; items starts empty.
 */
using UnityEngine;

[System.Serializable]
public class ShopSave {
	public string name;
	public int cUse;
	public Item[] items;

	public ShopSave () {
		items = new Item[0];
	}
}
