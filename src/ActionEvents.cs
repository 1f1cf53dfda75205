/*
 * Serializable pairing of a name with the MainEvent it runs.
 */
using UnityEngine;


[System.Serializable]
public class ActionEvents
{
	public string name;
	public MainEvent @event;
}
