/*
 * Serializable data for one menu entry: label, description, colour, controller object and message,
 * each text with a localization line index.
 */
using UnityEngine;


[System.Serializable]
public class Action
{
	public string name;
	public int nameNum;
	public bool enabled;
	public bool hide;
	public string about;
	public int aboutNum;
	public Color textColor;
	public GameObject controller;
	public int nextSelect;

	public string message;
	public int messageNum;
	
	public Font font;
	public int eventsNum;

	public Action()
	{
		enabled = true;
		textColor = Color.white;
		// -1 marks no message line, while the other index fields default to 0.
		messageNum = -1;
	}
}
