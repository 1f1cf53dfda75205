/*
 * Grows saved arrays to a required length. A null array becomes a new array of length num, and a
 * shorter one is copied into a new array of length num, keeping its values and filling the rest
 * with 0 or new instances. Arrays already long enough are returned as they are.
 */
using UnityEngine;

[System.Serializable]
public class RestoreScript : MonoBehaviour {
	/// <summary>
	/// E.g. [1, 2] with num 4 gives [1, 2, 0, 0] and logs once.
	/// </summary>
	public static float[] Restore (float[] v, int num) {
		if (v == null) v = new float[num];
		if (v.Length < num) {
			float[] b = v;
			v = new float[num];
			for (int i = 0; i < num; i++) {
				v[i] = 0;
				if (i < b.Length) v[i] = b[i];
			}
			Debug.Log("Restored float");
		}
		return v;
	}

	public static int[] Restore (int[] v, int num) {
		if (v == null) v = new int[num];
		if (v.Length < num) {
			int[] b = v;
			v = new int[num];
			for (int i = 0; i < num; i++) {
				v[i] = 0;
				if (i < b.Length) v[i] = b[i];
			}
			Debug.Log("Restored int");
		}
		return v;
	}

	public static ShopSave[] Restore (ShopSave[] v, int num) {
		if (v == null) v = new ShopSave[num];
		if (v.Length < num) {
			ShopSave[] b = v;
			v = new ShopSave[num];
			for (int i = 0; i < num; i++) {
				v[i] = new ShopSave();
				if (i < b.Length) v[i] = b[i];
			}
			Debug.Log("Restored ShopSave");
		}
		return v;
	}

	public static Item[] Restore (Item[] v, int num) {
		if (v == null) v = new Item[num];
		if (v.Length < num) {
			Item[] b = v;
			v = new Item[num];
			for (int i = 0; i < num; i++) {
				v[i] = new Item();
				if (i < b.Length) v[i] = b[i];
			}
			Debug.Log("Restored Item");
		}
		return v;
	}
}
