/*
 * Serializable pair of an integer num and a float timer.
 */
using UnityEngine;


[System.Serializable]
public class Loan
{
	public int num;
	public float timer;
}
