/*
 * Serializable container of numbers, flags, arrays and nested Item, ShopSave and Loan values, with
 * no logic beyond its constructor.
 */
using System;

[System.Serializable]
public class GameData
{
    public string name;

    public float[] states;

    public int action;

    public double allTime;

    public int money;

    public int cEat;

    public Item eat;

    public bool lamp;

    public int[] posters;

    public int[] figures;

    public int pillow;

    public bool pillowBack;

    public float[] pillowTimer;

    public bool windowOpen;

    public ShopSave[] shop;

    public int[] events;

    public int cEvent;

    public int doorEvent;

    public int lastEventDay;

    public Loan loan;

    public bool autoMode;

    public float speedTime;

    public int nootrop;

    public int d;

    public bool cat;

    public string catName;

    public int giftNum;

    public bool[] lampStat;

    public int revives;

    public bool infRevive;

    public bool coffeeMachine;

    public bool spice;

    public GameData()
    {
        // Only catName gets a default here; every array field starts null and every number zero
        // until assigned.
        this.catName = "Cat";
    }
}
