/*
 * Data-only Event subclass marked serializable; it declares fields and adds no behavior.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ChildEvent : Event
{
    public Font font;

    public bool hide;

    public string message;

    public int messageNum;

    public int money;

    public int minusMoodPercent;

    public string answer;

    public int answerNum;
}
