/*
 * Per-entry save state: stat and order flags plus the order timer.
 */
using UnityEngine;

[System.Serializable]
public class Item {
	public bool stat;
	public bool order;
	public double timer;
}
