/*
 * One shop entry's text ids, price, inset texture and event number.
 */
using UnityEngine;

[System.Serializable]
public class ShopItem {
	public string name;
	public int nameNum;
	public int price;
	public Texture tex;
	public float texDiff;
	public string about;
	public int aboutNum;
	public int eventNum;
}
