/*
 * Serializable entry with text, a texture and numeric values. limit is private without
 * SerializeField, so Unity does not serialize it; it is reached only through GetLimit and
 * SetLimit.
 */
using UnityEngine;

[System.Serializable]
public class PlayerState
{
    public string name;
    public int nameNum;
    public string about;
    public float limitDays;
    public float speedCoof = 5;
    float limit;
    public double current;
    public float coof = 1;
    public Texture tex;
    public int endAction;

    virtual public float GetLimit()
    {
        return limit;
    }

    virtual public void SetLimit(float v)
    {
        limit = v;
    }
}
