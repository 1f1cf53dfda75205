/*
 * Serializable base holding a display name and its localization line index.
 */
using UnityEngine;


[System.Serializable]
public class Event
{
	public string name;
	public int nameNum;
}
