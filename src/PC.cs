/*
 * Drives the in-game computer. It switches the PC model chosen in the save data, plays its on and
 * off animations and screen slideshows as the player's action changes, and keeps the computer's
 * action menu in step with money, food and event state each frame. While the shop is open, OnGUI
 * draws a horizontally scrolling list of groups, a group's entries, or the stat and order lists,
 * and Update eases the scroll position that ShopRenderer reads. Buy, UseItem and ShopExitWithText
 * close the shop, and Update reopens it once the help text is cleared.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PC : MonoBehaviour {

	public ClickObject co;
	public bool startPC;
	public Animation[] anim;
	public slideshow[] ss;
	public Light pcLight;
	public Texture[] code;
	public Texture[] internet;
	public Texture[] games;
	public GUISkin skin;
	public Texture[] shop;
	public MainItem[] item;
	public Action[] cheat;
	public Texture[] win;
	public Texture blank;
	public int pcNum;
	public GameObject[] objs;
	public Cont c;

	/// <summary>
	/// Scroll position in slots; ShopRenderer shifts every entry left by line times 1.3 guiX.
	/// </summary>
	private float line;
	/// <summary>
	/// 1-based index of the open group in item, 0 while the group list is shown.
	/// </summary>
	private int openMainItem;
	/// <summary>
	/// 1-based index of the expanded entry in the current list, 0 when none is expanded.
	/// </summary>
	private int openItem;
	/// <summary>
	/// Set when the shop was closed to show a message; Update reopens the shop once helpText[0] is
	/// empty.
	/// </summary>
	private bool hideShop;
	/// <summary>
	/// Progress through the button sequence counted by CheatActivate; at 11 the cheat menu replaces
	/// the shop.
	/// </summary>
	private int ch;
	/// <summary>
	/// Flattened copies of the stat or order entries built by GetOrder, each tagged with its group
	/// and entry index.
	/// </summary>
	public OrderItem[] cOrders;
	/// <summary>
	/// True while a cOrders list is shown instead of the groups.
	/// </summary>
	private bool openOrder;
	/// <summary>
	/// Upper scroll bound, set by ShopRenderer to the list length minus 2.
	/// </summary>
	private float lineLimit;
	
	/// <summary>
	/// Runs ActivatePC, then after the frame is rendered, if the player is already at the PC, makes
	/// the animated mesh fully transparent and resumes the slideshow matching cAction2 (1 work, 2
	/// internet, 4 games).
	/// </summary>
	public IEnumerator Start () {
		ActivatePC ();
		yield return new WaitForEndOfFrame();
		if (c.player.cAction == 2) {
			// Update has already turned the PC on in this frame; its start animation is stopped.
			anim [pcNum].Stop ();
			Color col = anim [pcNum].GetComponent<MeshRenderer> ().material.color;
			col.a = 0;
			anim [pcNum].GetComponent<MeshRenderer> ().material.color = col;
			startPC = true;
			if (c.player.cAction2 == 1) Work ();
			else if (c.player.cAction2 == 2) Internet ();
			else if (c.player.cAction2 == 4) Games ();
		}
		// Builds each pillow entry's about text from text 124 and its pillowCoof and copies it to
		// the matching pillows-group action, so pillowCoof and pg.actions must be at least as long
		// as item[0].item.
		ClickObject pg = FindObjectOfType<PillowsGroup> ().co;
		for (int i = 0; i < item [0].item.Length; i++) {
			item [0].item [i].about = string.Format(Localization.GetText(124),c.pillowCoof[i]);
			pg.actions [i].about = item [0].item [i].about;
		}
	}

	/// <summary>
	/// Takes the model from group 2's cUse and shows only objs[pcNum]; UseItem stores entry index
	/// plus one, so entry k selects objs[k+1]. Clearing startPC makes the next Update rerun the
	/// turn-on branch if the player is at the PC.
	/// </summary>
	public void ActivatePC () {
		pcNum = c.data.shop [2].cUse;
		for (int i = 0; i < objs.Length; i++) objs [i].SetActive (pcNum == i);
		item [2].item [0].about = string.Format(Localization.GetText(211),2) + "\n" + Localization.GetText(259);
		item [2].item [1].about = string.Format(Localization.GetText(211),2) + "\n" + Localization.GetText(260);
		item [2].item [2].about = string.Format(Localization.GetText(211),4) + "\n" + Localization.GetText(259);
		startPC = false;
	}

	/// <summary>
	/// With the eat stat flag set, hides the bag and shows the object for food index cEat.
	/// </summary>
	public void ObjectAnswer () {
		if (c.data.eat.stat) {
			c.eatBag.SetActive (false);
			c.eatObj[c.data.cEat].SetActive (true);
		}
	}

	/// <summary>
	/// Each screen mode disables the model's slideshow, swaps its texture set and interval, then
	/// enables it again; work uses interval 0.2.
	/// </summary>
	public void Work () {
		ss [pcNum].enabled = false;
		ss [pcNum].tex = code;
		ss [pcNum].interval = 0.2f;
		ss [pcNum].enabled = true;
	}

	public void Internet () {
		ss [pcNum].enabled = false;
		ss [pcNum].tex = internet;
		ss [pcNum].interval = 1.5f;
		ss [pcNum].enabled = true;
	}

	/// <summary>
	/// Models 1 and 3 get no games slideshow, matching Update disabling the games entry for them.
	/// </summary>
	public void Games () {
		if (pcNum != 1 && pcNum != 3) {
			ss [pcNum].enabled = false;
			ss [pcNum].tex = games;
			ss [pcNum].interval = 0.06f;
			ss [pcNum].enabled = true;
		}
	}

	/// <summary>
	/// Leaves the slideshow off and puts shop[0] on the screen material; the mode methods turn it
	/// back on.
	/// </summary>
	public void Shop () {
		ss [pcNum].enabled = false;
		ss [pcNum].mat.SetTexture ("_MainTex", shop [0]);
	}

	
	public void Update () {
		if (startPC) {
			// With an entry open the view eases toward openItem - 0.65 at 5 slots per second, e.g.
			// openItem 3 targets 2.35; its description appears once line reaches about openItem -
			// 0.69, when the entry sits 1.4 guiX left of center. Otherwise the player scrolls
			// within 0 to lineLimit.
			if (openItem != 0 && (openMainItem != 0 || openOrder)) {
				line = Mathf.MoveTowards (line, openItem - 0.65f, 5 * Time.deltaTime);
			} else {
				if (c.shop) line = CameraCont.use.Scroll (line, new Vector2(0, lineLimit), 7, false);
			}
			// Internet or games selects that entry of action 0; work refreshes the shown action
			// text.
			if (c.player.cAction2 == 2 || c.player.cAction2 == 4) {
				co.actions[0].num = c.player.cAction2;
			} else if (c.player.cAction2 == 1) {
				c.SetAction (Localization.GetText(co.actions [1].nameNum), co.actions [1].about);
			}
			// Action 2 is the food menu: with neither eat flag set, its submenu opens (nextSelect
			// 1), otherwise it carries the EatSelect message. Each food option is enabled only
			// while money covers eatPrices at the same index.
			co.actions [2].enabled = true;
			if (!c.data.eat.stat && !c.data.eat.order) {
				co.actions [2].nextSelect = 1;
			} else {
				co.actions [2].nextSelect = 0;
			}
			co.actions [3].hide = !c.data.spice;
			if (c.data.events [6] == 2) {
				c.player.playerSettings [2].guiCurrect.y = 0.25f;
			} else {
				c.player.playerSettings [2].guiCurrect.y = 0.75f;
			}
			for (int i = 0; i < c.eatPrices.Length; i++) {
				co.actions [2].actions [i].enabled = c.data.money >= c.eatPrices [i];
			}
			if (co.actions [2].nextSelect != 0) {
				co.actions [2].message = string.Empty;
			} else {
				co.actions [2].message = "EatSelect";
			}
			// Green while eat.stat is set, yellow while only eat.order is set, white for neither.
			if (c.data.eat.stat) {
				co.actions [2].textColor = new Color (0.1f, 0.9f, 0.1f, 1);
				co.actions [2].about = Localization.GetText(co.actions [2].actions [c.data.cEat].aboutNum);
			} else if (c.data.eat.order) {
				co.actions [2].about = string.Empty;
				co.actions [2].textColor = Color.yellow;
			} else {
				co.actions [2].textColor = Color.white;
			}
		}
		// Turn-on runs once per entry into action 2, guarded by startPC. Text 40 gets go.x 30, or
		// 15 while speedTime is positive, and go.y 5 on model 0, 2.5 on models 1 and 2, 1.25 on
		// model 3.
		if (c.player.cAction == 2 && !startPC) {
			ActivatePC ();
			startPC = true;
			Vector2 go = new Vector2 (30, 5);
			if (c.data.speedTime > 0) go.x = 15;
			if (pcNum == 3) {
				go.y = 1.25f;
			} else if (pcNum > 0) {
				go.y = 2.5f;
			}
			co.actions [1].about = string.Format (Localization.GetText(40), go.x, go.y);
			// Models 1 and 3 disable the games entry with text 259; the others reuse go.x for text
			// 36: 16 on model 2, 4 on model 0.
			if (pcNum == 1 || pcNum == 3) {
				co.actions [0].actions [2].enabled = false;
				co.actions [0].actions [2].aboutNum = 259;
			} else {
				if (pcNum == 2) {
					go.x = 16;
				} else {
					go.x = 4;
				}
				co.actions [0].actions [2].enabled = true;
				co.actions [0].actions [2].aboutNum = 0;
				co.actions [0].actions [2].about = string.Format (Localization.GetText(36), go.x);
			}
			ss [pcNum].mat.SetTexture ("_MainTex", win [pcNum]);
			pcLight.enabled = true;
			anim [pcNum].Play ("startPC");
		} else if (c.player.cAction != 2 && startPC) {
			startPC = false;
			ss [pcNum].enabled = false;
			pcLight.enabled = false;
			anim [pcNum].Play ("endPC");
		}
		if (hideShop && c.helpText[0] == string.Empty) {
			c.player.Shop (true);
			hideShop = false;
		}
	}

	
	/// <summary>
	/// Draws list v left to right from the scroll offset, each non-null entry taking a 1.3 guiX
	/// slot; main marks the group list, where no save state is looked up.
	/// </summary>
	public void ShopRenderer (ShopItem[] v, bool main) {
		float pos = 0;
		Rect r = new Rect (Screen.width / 2 - Cont.guiX - line * Cont.guiX * 1.3f, Screen.height / 2 - Cont.guiX * 0.875f, Cont.guiX * 1.25f, Cont.guiX * 1.25f);
		// Width of the shop[2] strip drawn at the left while no entry is open: 0.675 guiX on model
		// 0, 1 guiX on the others.
		float lineDiff = 0.675f;
		if (pcNum > 0) lineDiff = 1;
		if (openItem == 0) {
			if (v.Length > 2) {
				lineLimit = v.Length - 2;	
				GUI.DrawTexture (new Rect (Screen.width / 2 - Cont.guiX * 0.125f, Screen.height / 2 + Cont.guiX * 1.1f, Cont.guiX * 0.75f, Cont.guiX * 0.75f), shop [3]);
			} else {
				line = 0;
			}
		}
		for (int i = 1; i <= v.Length; i++) {
			if (v [i - 1] != null) {
				Item im = null;
				// Outside the group list, im is this entry's save state, null when GetContItem
				// finds no open group or list.
				if (!main) im = GetContItem(i);
				// With an entry open only that entry is drawn, still at its scrolled position.
				if (openItem == 0 || openItem == i) {
					pos = v[i - 1].texDiff*Cont.guiX;
					if (openItem == i || r.x >= Screen.width / 2 - Cont.guiX * 1.675f) {
						bool b = false;
						if (r.x <= Screen.width / 2 + Cont.guiX * 0.6f) {
							GUI.Label (new Rect (r.x, r.y + Cont.guiX * 1.25f, r.width, r.height - Cont.guiX * 0.5f), Localization.GetText (v [i - 1].nameNum));
							// The tag shows text 131 for stat, 132 for order, otherwise the price
							// in rubles.
							if (im != null || v[i - 1].price != 0) {
								skin.label.normal.textColor = new Color (1, 0.45f, 0);
								string s = string.Empty;
								if (im != null) {
									if (im.stat)
										s = Localization.GetText (131);
									else if (im.order)
										s = Localization.GetText (132);
								}
								if (s == string.Empty)
									s = v [i - 1].price + " ₽";
								GUI.Label (new Rect (r.x, r.y + Cont.guiX * 1.45f, r.width, r.height - Cont.guiX * 0.5f), s);
								GUI.DrawTexture (new Rect (r.x, r.y + Cont.guiX * 1.2f, r.width, r.height - Cont.guiX * 0.2f), shop [1]);
							}
							skin.label.normal.textColor = Color.black;
						}
						if (r.x <= Screen.width / 2 + Cont.guiX * 0.3f) {
							b = GUI.Button (new Rect (r.x, r.y, r.width, r.height), string.Empty);
							GUI.DrawTexture (new Rect (r.x + pos, r.y, r.width - pos * 2, r.height), v [i - 1].tex);
							if (openItem == i) {
								if (r.x <= Screen.width / 2 - Cont.guiX * 1.4f) {
									if (v [i - 1].aboutNum != 0) v[i - 1].about = Localization.GetText(v[i - 1].aboutNum);
									GUI.Label (new Rect (r.x + Cont.guiX * 1.25f, r.y, r.width + Cont.guiX * 0.5f, r.height + Cont.guiX * 0.5f),v[i - 1].about);
									// A stat entry offers use, resolved through cOrders in the tab
									// lists or through the open group otherwise; an order entry
									// shows its remaining time via OrderText; any other entry
									// offers Buy.
									if (im.stat) {
										GUI.Label (new Rect (r.x + Cont.guiX * 1.25f, r.y + Cont.guiX * 0.85f, r.width + Cont.guiX * 0.5f, r.height), Localization.GetText(105));
										if (GUI.Button (new Rect (r.x + Cont.guiX * 1.25f, r.y + Cont.guiX * 1.25f, r.width + Cont.guiX * 0.5f, r.height / 2), Localization.GetText(82))) {
											if (openOrder) UseItem (cOrders [i - 1].groupNum, cOrders [i - 1].itemNum);
											else UseItem (openMainItem - 1, i - 1);
										}
									} else if (im.order) {
										GUI.Label (new Rect (r.x + Cont.guiX * 1.25f, r.y + Cont.guiX * 0.85f, r.width + Cont.guiX * 0.5f, r.height), Localization.GetText(112));
										if (GUI.Button (new Rect (r.x + Cont.guiX * 1.25f, r.y + Cont.guiX * 1.25f, r.width + Cont.guiX * 0.5f, r.height / 2), Localization.GetText(106))) {
											ShopExitWithText (Localization.GetText(106), OrderText (v[i - 1].nameNum, (float)im.timer));
										}
									} else if (GUI.Button (new Rect (r.x + Cont.guiX * 1.25f, r.y + Cont.guiX * 1.25f, r.width + Cont.guiX * 0.5f, r.height / 2), Localization.GetText(129))) {
										Buy (openMainItem - 1, i - 1);
									}
								}
							}
						} else if (r.x < Screen.width / 2 + Cont.guiX * 1.7f) {
							float s = (Screen.width / 2 + Cont.guiX * 1.6f - (r.x + pos));
							if (s > r.width - pos * 2) s = r.width - pos * 2;
							if (s > 0) {
								b = GUI.Button (new Rect (r.x, r.y, s, r.height), string.Empty);
								GUI.DrawTextureWithTexCoords (new Rect (r.x + pos, r.y, s, r.height), v [i - 1].tex, new Rect (0, 0, s / Cont.guiX / (1.25f - v[i - 1].texDiff*2), 1));
							}
						}
						// eventNum 0 opens the entry: at top level it becomes the open group with
						// the scroll reset, otherwise the expanded entry. Other entries name the
						// event's first answer by the state of items[0] of the save group at the
						// same position, or by the price with text 234, then close the shop and
						// start that event.
						if (b) {
							if (v[i - 1].eventNum == 0) {
								if (main) {
									openMainItem = i;
									line = 0;
								} else {
									openItem = i;		
								}
							} else {
								if (v [i - 1].price != 0) {
									if (c.data.shop [i - 1].items[0].stat) {
										c.actionEvents [v[i - 1].eventNum].@event.answer [0].name = Localization.GetText(131);
									} else if (c.data.shop [i - 1].items[0].order) {
										c.actionEvents [v[i - 1].eventNum].@event.answer [0].name = Localization.GetText(132);
									} else {
										c.actionEvents [v[i - 1].eventNum].@event.answer [0].name = Localization.GetText(129) + c.Space () + "(" + v [i - 1].price + c.Space () + Localization.GetText(234) + ")";
									}
								} 
								ShopExitWithText (v[i - 1].eventNum);
							}
						}
					}	
				}
				// Only non-null entries advance, so null slots leave no gap.
				r.x += Cont.guiX * 1.3f;
			}
		}
		// An empty list, such as a tab with no matches, shows text 130.
		if (v.Length == 0) {
			GUI.Label (new Rect (r.x + Cont.guiX * 0.25f, r.y + Cont.guiX * 0.75f, r.width + Cont.guiX, r.height + Cont.guiX * 0.5f), Localization.GetText(130));
		}
		if (openItem == 0) GUI.DrawTexture (new Rect (Screen.width / 2 - Cont.guiX * (0.975f + lineDiff), r.y, Cont.guiX * lineDiff, Cont.guiX * 1.95f), shop [2]);
	}

	/// <summary>
	/// A timer at or below 0 gives text 108 plus text 69 with an empty argument; otherwise text 107
	/// with the name and c.TextTimer's form of the remaining time.
	/// </summary>
	public string OrderText (int n, float v) {
		if (v <= 0) {
			return string.Format(Localization.GetText(108), Localization.GetText(n)) + "\n" + string.Format(Localization.GetText(69), string.Empty);
		} else {
			return string.Format(Localization.GetText(107), Localization.GetText(n), c.TextTimer (v));
		}
	}

	/// <summary>
	/// Maps a 1-based position to its save state: through the indices stored on cOrders in a tab
	/// list, directly by position in an open group, and null at top level.
	/// </summary>
	public Item GetContItem (int i) {
		if (openMainItem != 0 || openOrder) {
			return !openOrder ? c.data.shop [openMainItem - 1].items [i - 1] : c.data.shop [cOrders [i - 1].groupNum].items [cOrders [i - 1].itemNum];
		} else {
			return null;
		}
	}

	/// <summary>
	/// If money covers the price (equal counts), c.Purchase starts as a coroutine, the save entry
	/// is marked ordered with timer set to the group's leadTime, and a confirmation with that time
	/// is shown; otherwise event 10 starts.
	/// </summary>
	public void Buy (int mi, int i) {
		ShopItem si = item [mi].item [i];
		if (c.data.money >= si.price) {
			StartCoroutine (c.Purchase (si.price));
			c.data.shop [mi].items [i].order = true;
			c.data.shop [mi].items [i].timer = item [mi].leadTime;
			ShopExitWithText (Localization.GetText(109), string.Format(Localization.GetText(110), Localization.GetText(si.nameNum)) + "\n" + Localization.GetText(111) + " " + c.TextTimer (item [mi].leadTime));
		} else {
			ShopExitWithText (10);
		}
	}

	/// <summary>
	/// Closes the shop and applies the entry by group: 0 sets the pillow to the 1-based index, 1
	/// shows poster i, 2 stores model i + 1 and rebuilds through ActivatePC, 3 switches figure
	/// mode.
	/// </summary>
	public void UseItem (int g, int i) {
		c.shop = false;
		c.player.Shop (false);
		if (g == 0) {
			c.data.pillow = i+1;
			c.data.pillowBack = false;
			c.PillowReset ();
		} else if (g == 1) {
			c.Posters (i, true);
		} else if (g == 2) {
			c.data.shop [g].cUse = i+1;
			ActivatePC ();
		} else if (g == 3) {
			c.FiguresMode (i);
		}
	}

	/// <summary>
	/// Closes the shop and fills both help text lines; hideShop lets Update reopen the shop when
	/// helpText[0] is empty again.
	/// </summary>
	public void ShopExitWithText (string v, string v2) {
		c.player.Shop (false);
		c.helpText [0] = v;
		c.helpText [1] = v2;
		hideShop = true;
	}

	/// <summary>
	/// Same, but starts event v instead of setting help text.
	/// </summary>
	public void ShopExitWithText (int v) {
		c.player.Shop (false);
		c.EventStart (v);
		hideShop = true;
	}
	
	
	public void OnGUI () {
		if (c.shop) {
			GUI.skin = skin;
			// Font sizes scale with guiX at 15 per 100, e.g. guiX 200 gives 30; list buttons then
			// use 20 per 100.
			skin.label.fontSize = (int)(15*Cont.guiX/100);
			skin.button.fontSize = (int)(15*Cont.guiX/100);
			// The two top buttons rebuild and open the stat or order list on each press, feed the
			// cheat sequence, and close any open group or entry.
			if (ch != 11) {
				if (GUI.Button (new Rect (Screen.width / 2 - Cont.guiX * 0.4f, Screen.height / 2 - Cont.guiX * 1.425f, Cont.guiX, Cont.guiX * 0.3f), Localization.GetText(131))) {
					GetOrder (1);
					CheatActivate (true);
					openMainItem = 0;
					openItem = 0;
					openOrder = true;
				}
				if (GUI.Button (new Rect (Screen.width / 2 + Cont.guiX * 0.7f, Screen.height / 2 - Cont.guiX * 1.425f, Cont.guiX, Cont.guiX * 0.3f), Localization.GetText(132))) {
					GetOrder (2);
					CheatActivate (false);
					openMainItem = 0;
					openItem = 0;
					openOrder = true;
				}
				skin.button.fontSize = (int)(20 * Cont.guiX / 100);
				if (openOrder) ShopRenderer (cOrders, false);
				else if (openMainItem == 0)	ShopRenderer (item, true);
				else ShopRenderer (item [openMainItem - 1].item, false);
			} else {
				// Each cheat button sends its message to c's GameObject.
				GUI.Label (new Rect (Screen.width / 2 - Cont.guiX, Screen.height / 2 - Cont.guiX * 1.35f, Cont.guiX*2, Cont.guiX*0.5f), "Cheats:");
				for (int i = 0; i < cheat.Length; i++) {
					if (GUI.Button (new Rect (Screen.width / 2 - Cont.guiX, Screen.height / 2 - Cont.guiX + Cont.guiX*0.45f*i, Cont.guiX*2, Cont.guiX*0.4f), cheat[i].name)) {
						c.gameObject.SendMessage(cheat[i].message);
					}
				}
			}
			// The back button uses c's skin and steps back one level through ShopBack.
			GUI.skin = c.skin;
			if (GUI.Button (new Rect (Screen.width - Cont.guiX * 1.025f, Screen.height - Cont.guiX * 0.525f, Cont.guiX, Cont.guiX / 2), Localization.GetText(81))) {
				ShopBack ();
			}
		}
	}

	/// <summary>
	/// Advances ch when the pressed button matches the next step of a fixed sequence and resets it
	/// to 0 otherwise: first, first, second, first, first, second, first, second, first, second,
	/// second reaches 11. A wrong press does not count as a new first step.
	/// </summary>
	public void CheatActivate (bool v) {
		if ((v && (ch == 0 || ch == 1 || ch == 3 || ch == 4 || ch == 6 || ch == 8)) || (!v && (ch == 2 || ch == 5 || ch == 7 || ch == 9 || ch == 10))) {
			ch++;
		} else {
			ch = 0;
		}
	}


	/// <summary>
	/// Builds cOrders for v 1 (stat) or 2 (order) in two passes, counting then filling, so both
	/// passes must test the same condition. Each match is copied through a JSON round trip into a
	/// new OrderItem, leaving item untouched, and tagged with its indices; no match gives an empty
	/// array.
	/// </summary>
	public void GetOrder (int v) {
		int num = 0;
		for (int i = 0; i < item.Length; i++) {
			for (int m = 0; m < item [i].item.Length; m++) {
				if ((c.data.shop[i].items[m].stat && v == 1) || (c.data.shop[i].items[m].order && v == 2)) num++;
			}
		}
		if (num != 0) {
			cOrders = new OrderItem[num];
			num = 0;
			for (int i = 0; i < item.Length; i++) {
				for (int m = 0; m < item [i].item.Length; m++) {
					if ((c.data.shop[i].items[m].stat && v == 1) || (c.data.shop[i].items[m].order && v == 2)) {
						cOrders [num] = (OrderItem)JsonUtility.FromJson (JsonUtility.ToJson (item [i].item [m]), typeof(OrderItem));
						cOrders [num].groupNum = i;
						cOrders [num].itemNum = m;
						num++;
					}
				}
			}
		} else {
			cOrders = new OrderItem[0];
		}
	}




	/// <summary>
	/// Steps back one level: cheat menu to shop, entry to its list, group or tab list to the group
	/// list, group list closes the shop; BackCurrect keeps the left entry or group in view.
	/// </summary>
	public void ShopBack () {
		if (ch != 11) {
			if (openItem != 0) {
				if (openMainItem != 0) {
					BackCurrect (openItem, item [openMainItem - 1].item.Length - 2);
				} else if (openOrder) {
					BackCurrect (openItem, cOrders.Length - 2);
				}
				openItem = 0;
			} else if (openMainItem != 0) {
				BackCurrect (openMainItem, item.Length - 2);
				openMainItem = 0;
			} else if (openOrder) {
				openOrder = false;
			} else {
				c.player.Shop (false);
			}
		} else {
			ch = 0;
		}
	}

	public void BackCurrect (int v, int l) {
		line = v - 1;
		if (line > l) line = l;
	}
}
