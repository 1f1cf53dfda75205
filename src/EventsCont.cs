/*
 * Picks and runs at most one random story event per in-game day, and ends events by updating
 * per-event counters in the shared save data. Start either resumes a saved event (a door event
 * waiting to be answered, or one already started) or, after a random 3 to 9 second wait, filters
 * the events array into cEvents and starts one at random. Outcome handlers such as the loan, spice
 * and gift methods record results in data.events and call FullEnd, which clears the running event,
 * stamps the day and may close the door after the help text is dismissed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EventsCont : MonoBehaviour
{
    public static EventsCont use;
    public MainEventWithConditions[] events;
    public LoanOption[] loans;
    /// <summary>
    /// Candidate pool for the random pick. Its 15 slots cap how many events can qualify at once,
    /// and Start replaces it with a one-element array when resuming.
    /// </summary>
    private MainEventWithConditions[] cEvents = new MainEventWithConditions[15];
    private int cEvent;
    /// <summary>
    /// Built only in the random-pick branch of Start, and CheckEventCondition indexes it, so that
    /// branch must run before any condition check.
    /// </summary>
    private bool[] eventCondition;

    public IEnumerator Start()
    {
        use = this;
        yield return new WaitForEndOfFrame();
        // Saved event numbers are 1-based so that 0 means none, and a waiting door event takes
        // priority over a started one.
        if (Cont.use.data.doorEvent != 0)
        {
            cEvents = new MainEventWithConditions[1];
            cEvents[0] = events[Cont.use.data.doorEvent - 1];
        }
        else if (Cont.use.data.cEvent != 0)
        {
            // Only a number within 1..events.Length is resumed; any other value runs nothing.
            if (Cont.use.data.cEvent - 1 < events.Length && Cont.use.data.cEvent >= 1)
            {
                cEvents = new MainEventWithConditions[1];
                cEvents[0] = events[Cont.use.data.cEvent - 1];
                cEvents[0].Start();
            }
        }
        else if (Cont.use.data.lastEventDay != TimeCont.use.time[1] && !Cont.use.player.dead)
        {
            yield return new WaitForSeconds(Random.Range(3, 10));
            int limit = 0;
            // Flags for additionCondition 1 to 3: window closed, no food ordered or held, and no
            // spice yet.
            eventCondition = new bool[3];
            eventCondition[0] = !Cont.use.data.windowOpen;
            eventCondition[1] = !Cont.use.data.eat.order && !Cont.use.data.eat.stat;
            eventCondition[2] = !Cont.use.data.spice;
            for (int i = 0; i < events.Length && limit < cEvents.Length; i++)
            {
                MainEventWithConditions e = events[i];
                if (!CheckEventCondition(e.previousEventCheck, e.additionCondition))
                    continue;
                if (e.loan && Cont.use.data.loan.num != 0)
                    continue;
                // Events whose counter has reached 5 are retired, for example by Spice setting
                // counter 6 to 5 directly.
                if (Cont.use.data.money < e.minMoney || Cont.use.data.allTime < e.minAllTime || Cont.use.data.events[i] >= 5)
                    continue;
                // timeLimit bounds time[2], with 0 meaning unbounded: with (8, 20) and time[2] at
                // 21 the event is skipped.
                if (e.timeLimit.x != 0 && e.timeLimit.x > TimeCont.use.time[2])
                    continue;
                if (e.timeLimit.y != 0 && e.timeLimit.y < TimeCont.use.time[2])
                    continue;
                cEvents[limit] = e;
                // num is written onto the shared event object as a 1-based index, so index 4
                // becomes num 5.
                cEvents[limit].num = i + 1;
                limit++;
            }
            Debug.Log(limit);
            if (limit > 0)
            {
                cEvent = Random.Range(0, limit);
                if (Cont.use.shop)
                {
                    Cont.use.player.Shop(false);
                }
                // Door events are not started here. They knock and save doorEvent, which a later
                // Start loads into cEvents.
                if (cEvents[cEvent].door)
                {
                    Cont.use.data.doorEvent = cEvents[cEvent].num;
                    Cont.use.DoorKnockText();
                }
                else
                {
                    cEvents[cEvent].Start();
                    Cont.use.data.cEvent = cEvents[cEvent].num;
                }
            }
        }
    }

    public bool CheckEventCondition(Vector3[] v, int condition)
    {
        // condition 0 skips the extra flag, and 1 to 3 select eventCondition[0] to [2]. Each v
        // entry names a counter by x and requires it to equal y when z is 1 or differ from y when
        // z is 0; other z values impose nothing.
        if (condition != 0 && !eventCondition[condition - 1])
        {
            return false;
        }
        for (int a = 0; a < v.Length; a++)
        {
            int state = Cont.use.data.events[(int)v[a].x];
            if ((state == v[a].y && v[a].z == 0) || (state != v[a].y && v[a].z == 1))
            {
                return false;
            }
        }
        return true;
    }

    public void ChildEventStart(ChildEvent v)
    {
        // Calls the method named by message on this GameObject's components with messageNum,
        // letting data pick handlers such as LoanYes or EndEvent.
        if (v.message != string.Empty)
        {
            SendMessage(v.message, v.messageNum);
        }
        if (v.money != 0)
        {
            StartCoroutine(Cont.use.Purchase(v.money));
        }
        if (v.minusMoodPercent != 0)
        {
            // Positive values lower state 2 from its current value; negative ones are negated for
            // PlusStates, so -10 becomes PlusStates(2, 10).
            if (v.minusMoodPercent > 0)
            {
                Cont.use.player.PlusStateFromCurrent(-v.minusMoodPercent, 2);
            }
            else
            {
                StartCoroutine(Cont.use.player.PlusStates(2, -v.minusMoodPercent));
            }
        }
        // Only the emptiness of answer is checked; the shown text comes from answerNum.
        if (v.answer != string.Empty)
        {
            Cont.use.helpText[1] = Localization.GetText(v.answerNum);
            Cont.use.SetOption(null);
        }
    }

    public void LoanYes(int v)
    {
        NeighborLoan(true, v);
    }

    public void LoanNo(int v)
    {
        NeighborLoan(false, v);
    }

    public void EndEvent(int v)
    {
        // v is a 0-based events index, unlike the 1-based num kept in save data.
        Cont.use.data.events[v] = Cont.use.data.events[v] + 1;
        Debug.Log("End event: " + cEvents[cEvent].name);
        FullEnd(events[v].door);
    }

    public void FullEnd(bool v)
    {
        Cont.use.blockButton = false;
        Cont.use.data.cEvent = 0;
        // Stamping the day blocks further random events until time[1] changes.
        Cont.use.data.lastEventDay = TimeCont.use.time[1];
        StartCoroutine(CloseDoor(v));
    }

    public void NeighborLoan(bool stat, int num)
    {
        Cont.use.data.doorEvent = 0;
        if (stat)
        {
            if (num == 0)
            {
                // Accepting loan 0 also resets counter 2 to 0.
                Cont.use.data.events[2] = 0;
            }
            Cont.use.data.events[num] = 1;
            // loan.num is 1-based, so any nonzero value keeps events flagged loan out of the pick
            // in Start.
            Cont.use.data.loan.num = num + 1;
            Cont.use.data.loan.timer = loans[num].timer;
        }
        else
        {
            // Declining records state 2, which previousEventCheck entries can test.
            Cont.use.data.events[num] = 2;
        }
        FullEnd(true);
    }

    public IEnumerator OpenWindow()
    {
        Cont.use.ResetText();
        yield return new WaitForEndOfFrame();
        Debug.Log("test", GameObject.Find("/Room/Window"));
        GameObject.Find("/Room/Window").SendMessage("Click", Vector3.zero);
        // Waits for the window's own Click handling to set windowOpen before ending event 3.
        while (!Cont.use.data.windowOpen)
        {
            yield return new WaitForEndOfFrame();
        }
        Cont.use.helpText[0] = cEvents[cEvent].name;
        Cont.use.helpText[1] = Localization.GetText(149);
        EndEvent(3);
    }

    public IEnumerator CloseDoor(bool v)
    {
        Cont.use.blockButton = false;
        if (v)
        {
            // The door closes only after the help text is dismissed and helpText[0] becomes empty.
            while (Cont.use.helpText[0] != string.Empty)
            {
                yield return new WaitForEndOfFrame();
            }
            Cont.use.door.Close();
        }
    }

    public void Spice()
    {
        // A counter of 5 retires event 6, and setting spice clears eventCondition[2] on later
        // days.
        Cont.use.data.events[6] = 5;
        Cont.use.data.spice = true;
        FullEnd(events[6].door);
    }

    public void CoffeeShop()
    {
        Cont.use.data.events[13] = 2;
        Cont.use.data.coffeeMachine = true;
        Cont.use.specialObjects[2].SetActive(true);
        FullEnd(events[13].door);
    }

    public void Candy()
    {
        StartCoroutine(Cont.use.player.PlusStates(1, 0));
        EndEvent(15);
    }

    public void RollGift()
    {
        // Setting eat.stat clears eventCondition[1] on later picks.
        Cont.use.data.eat.stat = true;
        Cont.use.data.cEat = 2;
        Cont.use.eatBag.SetActive(true);
        EndEvent(8);
    }
}
