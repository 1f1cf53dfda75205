/*
 * A ShopItem tagged with a group index and an item index.
 */
using UnityEngine;

[System.Serializable]
public class OrderItem : ShopItem
{
    public int groupNum;
    public int itemNum;
}
