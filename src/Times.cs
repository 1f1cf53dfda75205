/*
 * Serializable container with no behavior, grouping an hour range with light, color, object and
 * material settings.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Times
{
    public string name;

    public Light[] lights;

    public Vector2[] intensity;

    public Vector2 hours;

    public Color dirLight;

    public GameObject[] objs;

    public Color winColor;

    public Material winMaterial;

    public Color guiColor;
}
