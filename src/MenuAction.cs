/// <summary>
/// Top-level menu entry whose submenu holds MenuAction2 entries.
/// </summary>
[System.Serializable]
public class MenuAction : Action
{
	public MenuAction2 [] submenu;
}
