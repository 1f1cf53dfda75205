/*
 * Adds the serializable values money, win and coof to Loan.
 */
using UnityEngine;

[System.Serializable]
public class LoanOption : Loan
{
    public int money;
    public int win;
    public float coof;
}
