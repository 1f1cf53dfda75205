/*
 * Turns three clock hands from TimeCont's time of day and, when clicked, shows the time as
 * localized help text.
 */
using UnityEngine;

[System.Serializable]
public class clock : MonoBehaviour
{
    public GameObject[] obj;
    public double time;
    float secondTarget;
    public Texture earth;

    virtual public void Start()
    {
        if (TimeCont.use.time[1] == 112)
        {
            GetComponent<MeshRenderer>().material.SetTexture("_MainTex", earth);
        }
    }

    virtual public void Update()
    {
        // Seconds since midnight from the hours, minutes and seconds stored at indices 2 to 4.
        time = TimeCont.use.time[2] * 3600 + TimeCont.use.time[3] * 60 + TimeCont.use.time[4];
        // The first hand turns 1° per 120 s, a full turn in 43200 s. For example, 3:00:00 is 10800
        // s, giving 90 + 90 = 180°.
        double n = time / 120 + 90;
        Vector3 v = obj[0].transform.eulerAngles;
        obj[0].transform.eulerAngles = new Vector3(v.x, v.y, (float)n);

        // The second hand turns 1° per 10 s, a full turn per hour.
        double n1 = time / 10 + 90;
        Vector3 v1 = obj[1].transform.eulerAngles;
        obj[1].transform.eulerAngles = new Vector3(v1.x, v1.y, (float)n1);

        // The third hand turns 6° per second, plus 6° per unit of TimeCont.use.timer.
        double n2 = time * 6 + 90 + (TimeCont.use.timer * 6);
        Vector3 v2 = obj[2].transform.eulerAngles;
        obj[2].transform.eulerAngles = new Vector3(v2.x, v2.y, (float)n2);
    }

    virtual public void OnMouseDown()
    {
        // Ignored while Cont blocks buttons.
        if (!Cont.use.blockButton)
        {
            StartCoroutine(Cont.use.ResetText(1));
            Cont.use.helpText[0] = Localization.GetText(63);
            Cont.use.helpText[1] = Localization.GetText(64) + Cont.use.Space() + ZeroTime(TimeCont.use.time[2]) + ":" + ZeroTime(TimeCont.use.time[3]) + ":" + ZeroTime(TimeCont.use.time[4]);

            // An extra line is appended when time[1] is 112 and the saved language name matches
            // this string.
            if (TimeCont.use.time[1] == 112 && Localization.use.saveName == "Русский")
            {
                Cont.use.helpText[1] += "\nС Днем Земли!";
            }
        }
    }

    /// <summary>
    /// Pads to two digits, so 7 gives "07" and 12 gives "12".
    /// </summary>
    virtual public string ZeroTime(int v)
    {
        return (v >= 10? v.ToString(): "0" + v);
    }
}
