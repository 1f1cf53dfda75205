/*
 * Runs an in-game clock of year, day of year, hour, minute and second, seeded from the system
 * clock and advanced from frame time. SaveDate stores it in PlayerPrefs; on the next Awake,
 * LoadSaveDate reads it back into oldTime and DateDiff turns the gap into diffInSeconds. Awake
 * must fill time first, since DateDiff copies it.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class TimeCont : MonoBehaviour
{
    public int[] diff;

    public int diffInSeconds;

    public int[] oldTime;

    public int[] time;

    [NonSerialized]
    public static TimeCont use;

    public float timer;

    public virtual void Awake()
    {
        TimeCont.use = this;
        this.LoadDate(this.time);
        this.LoadSaveDate();
    }

    /// <summary>
    /// Writes indices 0 to 4, so v needs at least five elements; this class never allocates time.
    /// </summary>
    public virtual void LoadDate(int[] v)
    {
        DateTime now = DateTime.Now;
        v[0] = now.Year;
        v[1] = now.DayOfYear;
        v[2] = now.Hour;
        v[3] = now.Minute;
        v[4] = now.Second;
    }

    public virtual void Update()
    {
        this.timer += Time.deltaTime;
        if (!(this.timer < 1))
        {
            // Resetting to zero drops the fraction past one second, and at most one second is
            // added per frame.
            this.timer = 0;
            this.time[4]++;
            if (this.time[4] >= 60)
            {
                this.time[4] = 0;
                this.time[3]++;
                if (this.time[3] >= 60)
                {
                    this.time[3] = 0;
                    this.time[2]++;
                    if (this.time[2] >= 24)
                    {
                        this.time[2] = 0;
                        this.time[1]++;
                        // The year wraps to day 1 after its last day, 366 in a leap year and 365
                        // in others.
                        if (this.time[1] > (DateTime.IsLeapYear(this.time[0]) ? 366 : 365))
                        {
                            this.time[1] = 1;
                            this.time[0]++;
                        }
                    }
                }
            }
        }
    }

    public virtual void LoadSaveDate()
    {
        this.oldTime = new int[5];
        int i = 0;
        // SaveDate ends every field with ';', so five fields split into six parts; a missing or
        // differently sized entry fails the check, leaving oldTime all zero and DateDiff
        // unstarted.
        string[] array = PlayerPrefs.GetString("date").Split(';');
        while (i < this.oldTime.Length && array.Length - 1 == this.oldTime.Length)
        {
            this.oldTime[i] = Convert.ToInt32(array[i]);
            i++;
        }
        if (array.Length - 1 == this.oldTime.Length)
        {
            this.StartCoroutine(this.DateDiff());
        }
    }

    public virtual void SaveDate()
    {
        string text = null;
        for (int i = 0; i < this.time.Length; i++)
        {
            // Concatenating onto the initial null treats it as empty, giving "a;b;c;d;e;" for five
            // values.
            text = text + this.time[i] + ";";
        }
        PlayerPrefs.SetString("date", text);
    }

    public virtual IEnumerator DateDiff()
    {
        // Subtracts oldTime from a copy of time field by field, borrowing from the next larger
        // field when one goes negative. For example 10:05:10 minus 9:59:50: seconds -40 becomes 20
        // and borrows a minute, minutes 4-59 becomes 5 and borrows an hour, hours end at 0, giving
        // 320 seconds.
        diff = new int[5];
        int i = 0;
            while (i < time.Length)
            {
                diff[i] = time[i];
                i++;
            }
            diff[4] -= oldTime[4];
            if (diff[4] < 0)
            {
                diff[4] += 60;
                diff[3] -= 1;
            }
            diff[3] -= oldTime[3];
            if (diff[3] < 0)
            {
                diff[3] += 60;
                diff[2] -= 1;
            }
            diff[2] -= oldTime[2];
            if (diff[2] < 0)
            {
                diff[2] += 24;
                diff[1] -= 1;
            }
            diff[1] -= oldTime[1];
            // A borrowed year, and each whole year below, has the length of the saved date's year.
            if (diff[1] < 0)
            {
                if (!DateTime.IsLeapYear(oldTime[0]))
                {
                    diff[1] += 365;
                }
                else
                {
                    diff[1] += 366;
                }
                diff[0] -= 1;
            }
            diff[0] -= oldTime[0];
            // 31536000 and 31622400 are 365 and 366 days of 86400 seconds.
            diffInSeconds = diff[4] + (diff[3] * 60) + (diff[2] * 3600) + (diff[1] * 86400);
            if (!DateTime.IsLeapYear(oldTime[0]))
            {
                diffInSeconds += diff[0] * 31536000;
            }
            else
            {
                diffInSeconds += diff[0] * 31622400;
            }
            // A clock more than 3500 seconds behind the saved one calls Cont.use.TimeMachine after
            // the frame ends; any smaller negative gap is just clamped to zero below.
            if (diffInSeconds < -3500)
            {
                diffInSeconds = 0;
                yield return new WaitForEndOfFrame();
                Cont.use.TimeMachine();
            }
            if (diffInSeconds < 0)
            {
                diffInSeconds = 0;
            }
        yield break;
    }
}
