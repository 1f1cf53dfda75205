/*
 * Three nesting levels for ClickObject menus, each with its own guiX.
 */
using UnityEngine;

[System.Serializable]
public class MainActions : ObjectAction
{
    public float guiX;
    public ChildAction[] actions;
}

[System.Serializable]
public class ChildAction : ObjectAction
{
    public float guiX;
    public ObjectAction[] actions;
}
