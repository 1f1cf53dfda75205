/*
 * Makes a scene object clickable and gives it a nested action menu drawn in OnGUI. Click first
 * fades out every other ClickObject's menu. It then either sends the player walking toward the
 * click point (x clamped to ±4) and starts the player's action, or sends ObjectAnswer to this
 * object. ObjectAnswer opens the menu through the GUIStat coroutine if the player is in range;
 * Update fades the menu alpha and closes the menu once the player leaves range. OnGUI draws up to
 * three list levels, offsetting each from Cont's shared cursor c.cCurrect. Button presses go
 * through Action, which opens a sub-list or closes the menu and sends the configured messages.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ClickObject : MonoBehaviour
{
    public string objName;
    public int objNameNum;
    public bool plane;
    public bool go = true;
    /// <summary>
    /// Index of the player action tied to this object, with 0 meaning none; Update also uses it to
    /// index playerSettings.
    /// </summary>
    public int actionNum;
    /// <summary>
    /// Clicks are ignored while the player's current action equals this value, unless it is 0.
    /// </summary>
    public int ignoreActionNum;
    /// <summary>
    /// 0 means unlimited range, a positive value is the allowed distance to the player, and a
    /// negative value never passes CheckDist.
    /// </summary>
    public float maxDist;
    /// <summary>
    /// When nonzero, replaces the clicked point as the walk target.
    /// </summary>
    public Vector3 customTarget;
    public float guiX;
    /// <summary>
    /// 1-based index of the top-level row that gets the speed and double buttons; 0 means none.
    /// </summary>
    public int nootropNum;
    public MainActions[] actions; 
    public Cont c;
    public bool limitBorder;
    /// <summary>
    /// When nonzero, anchors the menu at this point and keeps this object from touching c.customGUI
    /// and Cont's GUI state.
    /// </summary>
    public Vector3 customGUIPosition;

    /// <summary>
    /// True while the menu is drawn, including during the fade-out; tMenu holds the visibility
    /// being faded toward.
    /// </summary>
    bool menu;
    bool tMenu;
    float colorA;
    float tColorA;
    /// <summary>
    /// Selected row at the second and third menu levels; −1 means that level is closed.
    /// </summary>
    int cChildAction = -1;
    int cChildAction2 = -1;
    /// <summary>
    /// When nonzero, Update slides the player's GUI rect x toward this value at 5 units per second.
    /// </summary>
    float targetX;
    bool speedRenderer;

    virtual public void Update()
    {
        if (targetX != 0)
        {
            c.player.playerSettings[actionNum].guiCurrect.x = Mathf.MoveTowards(c.player.playerSettings[actionNum].guiCurrect.x, targetX, Time.deltaTime * 5);
        }

        if (menu)
        {
            // Converts the visibility flag to a target alpha of 0 or 1.
            tColorA = System.Convert.ToInt32(tMenu);
            colorA = Mathf.MoveTowards(colorA, tColorA, Time.deltaTime * 5);

            // Walking out of range closes the menu. Passing false as the second argument also
            // turns off Cont's GUI.
            if (!CheckDist())
            {
                StartCoroutine(GUIStat(false, false));
            }
        }
    }

    virtual public void Click(Vector3 v)
    {
        if (this.enabled)
        {
            if (c.player.cAction != ignoreActionNum || ignoreActionNum == 0)
            {
                // Every other ClickObject with actions is faded out with v2 true, so Cont's shared
                // GUI stays on for this object's menu.
                ClickObject[] all = (ClickObject[])GameObject.FindObjectsOfType(typeof(ClickObject));

                for (int i = 0; i < all.Length; i++)
                {
                    if (all[i] != this && all[i].actions.Length > 0)
                    {
                        StartCoroutine(all[i].GUIStat(false, true));
                    }
                }

                // If the player is already performing this object's action, walking is skipped and
                // the object answers directly.
                if (c.player.cAction != actionNum || actionNum == 0)
                {
                    if (plane || customTarget != Vector3.zero)
                    {
                        if (go)
                        {
                            if (customTarget != Vector3.zero)
                            {
                                v = customTarget;
                            }
                            
                            // Keeps the walk target's x within [−4, 4].
                            if (v.x > 4)
                            {
                                v.x = 4;
                            }
                            else if (v.x < -4)
                            {
                                v.x = -4;
                            }

                            c.player.Go(v, gameObject);
                        }
                        else
                        {
                            // SendMessage reaches every component on this object that has
                            // ObjectAnswer, such as bed.
                            SendMessage("ObjectAnswer");
                        }
                    }
                    else if (!go)
                    {
                        SendMessage("ObjectAnswer");
                    }

                    // The player's action coroutine starts even while the player is walking to the
                    // target.
                    if (actionNum != 0)
                    {
						StartCoroutine (c.player.Action(actionNum, gameObject));
                    }
                }
                else
                {
                    SendMessage("ObjectAnswer");
                }
            }
        }
    }

    virtual public void ObjectAnswer()
    {
        if (actions.Length > 0)
        {
            // Cont's GUI is switched on only when the player's GUI is not already up, there is no
            // custom position, and go is set.
            if (!c.player.guiStat && customGUIPosition == Vector3.zero && go)
            {
                StartCoroutine(c.GUIStat(true));
            }

            // When go is false and the menu is already open, a click toggles the menu closed.
            if (!menu || go)
            {
                if (CheckDist())
                {
                    StartCoroutine(GUIStat(true, true));
                }
            }
            else
            {
                StartCoroutine(GUIStat(false, false));
            }
        }
    }

    virtual public bool CheckDist()
    {
        // For example, maxDist 2 with the player 1.5 away returns true; maxDist 0 always returns
        // true and a negative value always returns false.
        return (maxDist == 0? true: maxDist > 0? Vector3.Distance(transform.position, Cont.use.player.transform.position) < maxDist: false);
    }

    virtual public void OnGUI()
    {
        if (menu && c.guiStat)
        {
            GUI.skin = c.skin;

            // The menu stays open only while the player's action matches actionNum or actionNum is
            // 0; otherwise it fades out.
            if (c.player.cAction == actionNum || actionNum == 0)
            {
                if (customGUIPosition != Vector3.zero)
                {
                    c.GUICurrent(customGUIPosition, new Vector2(0, 0));
                }
                else
                {
                    c.player.GUICurrent();
                }

                // With limitBorder set on a landscape screen, the menu's left edge is kept on
                // screen.
                if (limitBorder && !CameraCont.use.scrollStat && c.cCurrect.x < 0)
                {
                    c.cCurrect.x = 0;
                }
				                
                // speedRenderer is true only during the top-level RenderSelectAction call, so only
                // that list can show speed buttons.
                speedRenderer = nootropNum != 0;

                if (objNameNum != 0)
                {
                    objName = Localization.GetText(objNameNum);
                }

                RenderSelectAction(actions, objName);

                speedRenderer = false;

                if (guiX != 0 && cChildAction == -1)
                {
                    targetX = guiX;
                }

                if (cChildAction != -1)
                {          
					if (actions[cChildAction].guiX != 0)
                    {
						targetX = actions[cChildAction].guiX;
                    }

                    // The index of the selected row decides which custom GUI value Cont receives
                    // at each level.
                    if (cChildAction < 2)
                    {
                        c.customGUI = 2;
					}else{
						c.customGUI = 1;
					}

					// Each sub-level shifts 2·guiX sideways, toward the side given by the sign of
					// coofGShift for the current action. It also moves down 0.525·guiX per row so
					// it lines up with the selected row; for example, cChildAction 1 moves it down
					// 1.05·guiX.
					c.cCurrect.x += (c.player.playerSettings[c.player.cAction].coofGShift > 0? Cont.guiX * 2: -Cont.guiX * 2);
					c.cCurrect.y += Cont.guiX * 0.525f * (cChildAction + 1);

					RenderSelectAction(actions[cChildAction].actions, Localization.GetText(actions[cChildAction].nameNum));

					if (cChildAction2 != -1)
					{
						if (actions[cChildAction].actions[cChildAction2].guiX != 0)
						{
							targetX = actions[cChildAction].actions[cChildAction2].guiX;
						}
					
						if (cChildAction2 < 2)
						{
							c.customGUI = 3;
						}else{
							c.customGUI = 2;
						}

						c.cCurrect.x += (c.player.playerSettings[c.player.cAction].coofGShift > 0? Cont.guiX * 2: -Cont.guiX * 2);
						c.cCurrect.y += Cont.guiX * 0.525f * (cChildAction2 + 1);

						RenderSelectAction(actions[cChildAction].actions[cChildAction2].actions, Localization.GetText(actions[cChildAction].actions[cChildAction2].nameNum));
					              
                    }
                }
            }
            else
            {
                StartCoroutine(GUIStat(false, false));
            }
        }
    }

    /// <summary>
    /// Draws one list window at c.cCurrect and skips it when the window lies fully off screen
    /// horizontally. Hidden rows are not counted, and n (rows plus title) sets the height at
    /// 0.55·guiX each. For example, 3 actions with 1 hidden give n = 3 and a height of 1.65·guiX.
    /// Each visible row advances the cursor 0.525·guiX. The cursor is moved back up afterwards, so
    /// the next level offsets from the window top.
    /// </summary>
    virtual public void RenderSelectAction(ObjectAction[] v, string title)
    {
        int i;
        int n = v.Length + 1;

        if (c.cCurrect.x < Screen.width && c.cCurrect.x + Cont.guiX * 1.65f > 0)
        {
            for (i = 0; i < v.Length; i++)
            {
                if (v[i].hide)
                {
                    n--;
                }
            }

            c.RenderWindow(new Vector2(c.cCurrect.x, c.cCurrect.y), new Vector2(Cont.guiX * 1.65f, Cont.guiX * n * 0.55f), colorA, title + ":");

            float shift;

            Color guiColor = GUI.color;
            guiColor.a = colorA;
            GUI.color = guiColor;

            for (i = 0; i < v.Length; i++)
            {
                if (!v[i].hide)
                {
                    c.cCurrect.y += Cont.guiX * 0.525f;                        
                    float cS = c.player.playerSettings[c.player.cAction].coofGShift;
                    Texture t = null;

                    if (v[i].enabled || v[i].nextSelect > 0)
                    {
                        // select marks a row whose sub-list is currently open at its level;
                        // cAction marks the row whose nonzero num matches the player's cAction2.
                        bool select = (v[i].nextSelect == 1? cChildAction == i: v[i].nextSelect == 2? cChildAction2 == i: false);
						bool cAction = (c.player.cAction2 == v[i].num? v[i].num != 0: false);
                        
                        if (cAction || select)
                        {
                            if (cAction)
                            {
                                GUI.skin.button.normal.textColor = new Color(0.1f, 0.9f, 0.1f, 1);

                                if (v[i].nextSelect != 0)
                                {
                                    // A running row that also opens a sub-list becomes (0.2, 0.85,
                                    // 0.2) instead of pure green.
                                    GUI.skin.button.normal.textColor = GUI.skin.button.normal.textColor - new Color(-0.1f, 0.05f, -0.1f, 0);
                                }
                            }
                            else
                            {
                                GUI.skin.button.normal.textColor = Color.white;
                            }

                            if (cAction || select)
                            {
                                if (!select)
                                {                                
                                    if (v[i].nextSelect == 0)
                                    {
                                        // The side of the marker follows the sign of cS. Selected
                                        // rows use the other pair of textures and flip cS for the
                                        // draw, and the flip is undone further down so the arrow
                                        // label keeps the original sign.
                                        t = (cS < 0? c.guiTex[1]: c.guiTex[2]); 
                                    }
                                }
                                else
                                {
                                    t = (cS < 0? c.guiTex[5]: c.guiTex[4]);
                                    cS *= -1;
                                }

                                if (t != null)
                                {
                                    if (c.cTime == 0)
                                    {                                
                                        // When cTime is 0 the marker is drawn dark, and the alpha
                                        // is scaled by 1.5 and then divided back after drawing.
                                        GUI.color = new Color(0.2f, 0.2f, 0.2f, GUI.color.a * 1.5f);
                                    }

                                    GUI.DrawTexture(new Rect(c.cCurrect.x + Cont.guiX * 0.65f - Cont.guiX * cS, c.cCurrect.y - Cont.guiX * 0.025f, Cont.guiX * 0.4f, Cont.guiX * 0.4f), t);
                                                    
                                    GUI.color = new Color(1, 1, 1, c.cTime == 0 ? GUI.color.a / 1.5f : GUI.color.a);
                                }

                                if (select)
                                {                                    
                                    cS *= -1;
                                }
                            }
                        }
                        else if (v[i].num == 0)
                        {
                            GUI.skin.button.normal.textColor = v[i].textColor;
                        }
                        else
                        {
                            GUI.skin.button.normal.textColor = Color.white;
                        }
                    }
                    else
                    {
                        GUI.skin.button.normal.textColor = new Color(0.7f, 0.7f, 0.7f);
                    }

                    GUI.skin.button.normal.textColor *= c.currectColor;

                    if (v[i].aboutNum != 0)
                    {
                        v[i].about = Localization.GetText(v[i].aboutNum);
                    }

                    // Without about text or a sub-list the main button is 1.45·guiX wide.
                    // Otherwise it is 1.15·guiX, leaving room for a side button labelled with an
                    // arrow (sub-list) or "?".
                    if (v[i].about == string.Empty && v[i].nextSelect == 0)
                    {
                        shift = 1.45f;
                    }else{
                        shift = 1.15f;
                        string label;
                        
                        if (v[i].nextSelect > 0)
                        {
                            label = (cS > 0? ">": "<");
                        }else{
                            label = "?";
                        }

                        if (GUI.Button(new Rect(c.cCurrect.x + Cont.guiX * 1.25f, c.cCurrect.y - Cont.guiX * 0.025f, Cont.guiX * 0.3f, Cont.guiX * 0.5f), label))
                        {
                            StartCoroutine(c.ButtonClick());

                            // The side button shows the row's name and about text as help when it
                            // does not open a sub-list. Speed buttons appear only for the nootrop
                            // row and only when speedTime is at most 0.
                            if (!NextList(v[i], i))
                            {
                                c.helpText[0] = Localization.GetText(v[i].nameNum);
                                c.helpText[1] = v[i].about;
                                

                                if (speedRenderer && nootropNum - 1 == i && c.data.speedTime <= 0)
                                {
                                    c.CreateSpeedButtons();
                                }
                            }
                        }
                    }
                
                    if (GUI.Button(new Rect(c.cCurrect.x + Cont.guiX * 0.1f, c.cCurrect.y - Cont.guiX * 0.025f, Cont.guiX * shift, Cont.guiX * 0.5f), Localization.GetText(v[i].nameNum)))
                    {
                        this.Action(v[i], i);
                    }
                
                    if (speedRenderer && nootropNum - 1 == i)
                    {
                        c.DoubleButton(new Vector2(c.cCurrect.x + Cont.guiX * 1.6f, c.cCurrect.y));

                        // The fade alpha is re-applied after DoubleButton so the following rows
                        // keep the menu's fade.
                        guiColor = GUI.color;
                        guiColor.a = colorA;
                        GUI.color = guiColor;
                    }
                }
            }

            // Undoes the n−1 per-row advances, returning the cursor to the window top.
            c.cCurrect.y -= Cont.guiX * 0.525f * (n - 1);

            GUI.skin.button.normal.textColor = Color.white;

            // When cTime is 1 the default button text is dimmed to 75%.
            if (c.cTime == 1)
            {
                GUI.skin.button.normal.textColor *= new Color(0.75f, 0.75f, 0.75f);
            }

            guiColor = GUI.color;
            guiColor.a = 1;
            GUI.color = guiColor;
        }
    }

    /// <summary>
    /// An n of −1 sends true as the argument; any other value sends n itself.
    /// </summary>
    virtual public void Message(GameObject g, string v, int n)
    {
        if (n != -1)
        {
            g.SendMessage(v, n);
        }
        else
        {
            g.SendMessage(v, true);
        }
    }

    virtual public void Action(ObjectAction v, int i)
    {
        StartCoroutine(c.ButtonClick());

        // A row that opens no sub-list closes the menu with v2 true, leaving Cont's GUI on.
        if (!NextList(v, i))
        {
            StartCoroutine(GUIStat(false, true));
        }

        if (v.disableAction)
        {
            c.player.DisableAction();
        }

        if (v.message != string.Empty)
        {
            Message(v.controller, v.message, v.messageNum);
        }
        
        if (v.messageHimself != string.Empty)
        {
            Message(gameObject, v.messageHimself, -1);
        }
    }

    /// <summary>
    /// nextSelect 1 opens the second level at row i and closes the third; nextSelect 2 opens the
    /// third level. Disabled rows open nothing, and the return value tells whether a list was
    /// opened.
    /// </summary>
    virtual public bool NextList(ObjectAction v, int i)
    {
        bool opened;

        if (v.nextSelect == 1 && v.enabled)
        {
            cChildAction = i;
            cChildAction2 = -1;

            opened = true;
        }
        else if (v.nextSelect == 2 && v.enabled)
        {
            cChildAction2 = i;
			opened = true;
		}else{
			opened = false;
		}

		return opened;
    }

    /// <summary>
    /// With v true it starts showing the menu, resets both sub-selections and sets targetX to guiX.
    /// With v false it waits each frame until Update has faded colorA to 0, then stops drawing and
    /// clears c.customGUI. When v2 is false and there is no custom position, it also turns off
    /// Cont's GUI.
    /// </summary>
    virtual public IEnumerator GUIStat (bool v, bool v2) 
    {
        // menu is set even when closing, because Update runs the fade only while menu is true;
        // otherwise the wait loop below would never finish.
        menu = true;

        if (customGUIPosition == Vector3.zero)
        {
            c.customGUI = 1;
        }

        tMenu = v;
        targetX = guiX;

        cChildAction = -1;
        cChildAction2 = -1;

        if (!v)
        {
            while (colorA != 0) 
            {
                yield return new WaitForEndOfFrame();
            }

            menu = false;

            if (customGUIPosition == Vector3.zero)
            {
                c.customGUI = 0;
            }
        }

        if (!v2 && customGUIPosition == Vector3.zero)
        {
            StartCoroutine(c.GUIStat(false));
        }
    }

    virtual public bool MenuStat ()
    {
        return menu;
    }
}
