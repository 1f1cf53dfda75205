/*
 * Second-level menu entry whose submenu holds plain Action entries.
 */
using UnityEngine;


[System.Serializable]
public class MenuAction2 : Action
{
	public Action[] submenu;
}
