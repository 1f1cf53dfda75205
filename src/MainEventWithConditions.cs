/*
 * Adds the selection filters that EventsCont.Start checks before an event can be picked.
 */
using UnityEngine;

[System.Serializable]
public class MainEventWithConditions : MainEvent
{
    public Vector3[] previousEventCheck;
    public int additionCondition;
    public int minMoney;
    public float minAllTime;
    public Vector2 timeLimit;
    public bool door;
    public bool loan;
}
