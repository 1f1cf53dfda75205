/*
 * Runs the player character: each frame it lowers the need values in states by their per-second
 * rates (coof), kills the character when one reaches zero, walks it toward a target and passes
 * short taps on to clicked objects. Activities such as work, internet, games, sleep and cat play
 * are switched by paired methods that multiply the rates by a factor on entry and by its
 * reciprocal on exit. Once DisableAction turns them all off, the rates are back to their base
 * values. Start restores the saved activity first, then applies the offline time at those changed
 * rates, paying wages and finding deaths that happened while away. OnGUI draws the need panel next
 * to the character.
 */
using System.Collections;
using UnityEngine;

public class Player : MonoBehaviour
{
	public PlayerSetting[] playerSettings;
	public PlayerState[] states;
	public Animation a;
	public Cont c;
	/// <summary>
	/// Index into playerSettings for the current pose. Action sets it, and Dead uses 4.
	/// </summary>
	public int cAction;
	/// <summary>
	/// Activity code: 0 none, 1 work, 2 internet, 3 sleep, 4 games, 5 to 7 cat play. SetAction2 and
	/// Eat read it back.
	/// </summary>
	public int cAction2;
	public GameObject[] arm;
	public SpriteRenderer eatSprite;
	public Sprite spice;
	/// <summary>
	/// Walk destination. Vector3.zero means there is no destination.
	/// </summary>
	private Vector3 target;
	private float buttonTimer;
	private GameObject objAnswer;
	public bool guiStat;
	private int clickCount;
	public bool dead;
	private float shX;
	private bool work;
	private float wTimer;
	/// <summary>
	/// Each flag below records whether its activity's rate factor is in effect. The toggles compare
	/// against it so a factor is never applied twice.
	/// </summary>
	private bool internet;
	private bool games;
	private bool sleep;
	private bool darkness;
	private bool knockKnock;
	private bool cat;
	private int aquariumStat;

	public void Start()
	{
		float minTime = 0f;
		int deadState = 0;
		bool emptyState = false;
		// The saved activity is restored before the offline decay below, so the time away is
		// charged at that activity's changed rates.
		SetAction2(c.data.action);
		if (c.sleepStat)
		{
			Darkness(true);
		}
		for (int i = 0; i < states.Length; i++)
		{
			// limitDays is turned into seconds, the same unit as the per-second rates.
			states[i].SetLimit(states[i].limitDays * 60 * 60 * 24);
			if (c.loaded)
			{
				states[i].current = c.data.states[i];
				if (states[i].current <= 0)
				{
					emptyState = true;
				}
				if (TimeCont.use.diffInSeconds > 0)
				{
					// During a door event, need 2 drains at a hundred times the size of its rate,
					// and always downward.
					float rate = (c.data.doorEvent > 0 && i == 2) ? Mathf.Abs(states[i].coof * 100) : states[i].coof;
					states[i].current -= TimeCont.use.diffInSeconds * rate;
					// current / rate is negative here and gives how many seconds ago the need ran
					// out; the most negative one is kept, so deadState is the need that emptied
					// first.
					if (states[i].current < 0 && (states[i].current / rate) < minTime)
					{
						minTime = (float)(states[i].current / rate);
						deadState = i;
					}
				}
			}
		}
		if (cAction2 == 1 && TimeCont.use.diffInSeconds > 0)
		{
			// minTime is zero or minus the seconds since a need ran out, so wages stop at death.
			// For example, 3600 s away with death 600 s ago gives round(3000 / 30) = 100 coins.
			int money = (int)Mathf.Round((TimeCont.use.diffInSeconds + minTime) / 30);
			if (c.data.speedTime > 0)
			{
				// Speed time pays a second coin per 30 seconds, but only for the part of the
				// absence that speed time still covers.
				int speedSeconds = TimeCont.use.diffInSeconds;
				if (speedSeconds > c.data.speedTime)
				{
					speedSeconds = (int)c.data.speedTime;
				}
				money += (int)Mathf.Round(speedSeconds / 30);
			}
			if (money > 0)
			{
				c.data.money += money;
			}
		}
		if (c.data.speedTime > 0)
		{
			c.data.speedTime -= TimeCont.use.diffInSeconds;
			if (c.data.speedTime < 0)
			{
				c.data.speedTime = 0;
			}
		}
		if (!emptyState)
		{
			// Play time counts only up to the moment of death, and not at all if a need was
			// already empty when saved.
			c.data.allTime += TimeCont.use.diffInSeconds + minTime;
		}
		if (minTime < 0 && cAction2 > 0)
		{
			StartCoroutine(Action(0, null));
			DisableAction();
		}
		if (minTime < 0 || emptyState)
		{
			Dead(deadState, true);
		}
		// Called directly so the panel is shown once on start and hides again after the usual
		// delay.
		StartCoroutine(OnMouseDown());
	}

	public void SetAction2(int v)
	{
		// Codes 1, 2 and 4 share the computer pose (settings index 2). Only the rate toggle
		// differs.
		if (v == 1 || v == 2 || v == 4)
		{
			StartCoroutine(Action(2, null));
			if (v == 1)
			{
				Work(true);
			}
			else if (v == 2)
			{
				Internet(true);
			}
			else if (v == 4)
			{
				Games(true);
			}
		}
		else if (v == 3)
		{
			StartCoroutine(Action(3, null));
			Sleep(true);
		}
		else if (v > 4 && v < 8)
		{
			// Cat play starts from a fixed spot next to the cat.
			Vector3 pos = transform.position;
			pos.x = 2;
			pos.z = -5.5f;
			transform.position = pos;
			// v - 4 maps codes 5 to 7 onto cat actions 1 to 3. Cat uses the same offset when it
			// sets cAction2.
			StartCoroutine(c.catObject.PlayerAction(v - 4));
		}
		cAction2 = v;
	}

	public void Update()
	{
		if (!dead)
		{
			c.data.allTime += Time.deltaTime;
			for (int i = 0; i < states.Length; i++)
			{
				if (states[i].current > 0)
				{
					if (c.data.doorEvent > 0 && i == 2)
					{
						// A negative coof fills the need, so the clamp to the limit below is what
						// caps filling.
						states[i].current -= Time.deltaTime * Mathf.Abs(states[i].coof * 100);
					}
					else
					{
						states[i].current -= Time.deltaTime * states[i].coof;
					}
					if (states[i].current > states[i].GetLimit())
					{
						states[i].current = states[i].GetLimit();
					}
				}
				else
				{
					// Once the death pose (4) is active, Dead is not called again for the other
					// empty needs.
					if (cAction != 4)
					{
						Dead(i, false);
					}
					states[i].current = 0;
				}
			}
			if (work)
			{
				wTimer += Time.deltaTime;
				// Pays one coin every 30 s of work, or every 15 s while speed time remains.
				if (wTimer > 30 || (c.data.speedTime > 0 && wTimer > 15))
				{
					c.data.money += 1;
					wTimer = 0;
				}
			}
			if (darkness != c.sleepStat)
			{
				Darkness(!darkness);
			}
			if (c.guiStat && !c.GetButtonClick())
			{
				if (Input.GetButton("Fire1"))
				{
					buttonTimer += Time.deltaTime;
				}
				// A release only counts as a tap when no poster or figure is being placed.
				if (Input.GetButtonUp("Fire1") && c.cPoster == -1 && c.cFigure == -1)
				{
					// Holds of 0.2 s or more are treated as drags and ignored. The timer is reset
					// on every release.
					if (buttonTimer < 0.2f)
					{
						// Taps in the bottom strip of the screen, below guiX / 2, are left to the
						// GUI and not raycast.
						if (Input.mousePosition.y > Cont.guiX / 2)
						{
							Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
							Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);
							RaycastHit hit;
							if (Physics.Raycast(ray, out hit))
							{
								if (hit.collider.CompareTag("Click"))
								{
									hit.collider.SendMessage("Click", hit.point);
								}
							}
						}
					}
					buttonTimer = 0;
				}
			}
			if (target != Vector3.zero)
			{
				if (target != transform.position)
				{
					transform.position = Vector3.MoveTowards(transform.position, target, 5 * Time.deltaTime);
					if (transform.position.x < target.x)
					{
						// Facing is stored in localScale.x: -1 faces right. Flipping moves the
						// body 0.75 to keep the sprite in place.
						if (transform.localScale.x != -1)
						{
							Vector3 scale = transform.localScale;
							scale.x = -1;
							transform.localScale = scale;
							Vector3 pos = transform.position;
							pos.x = pos.x - 0.75f;
							transform.position = pos;
						}
					}
					else
					{
						if (transform.position.x != target.x)
						{
							if (transform.localScale.x != 1)
							{
								Vector3 scale = transform.localScale;
								scale.x = 1;
								transform.localScale = scale;
								Vector3 pos = transform.position;
								pos.x = pos.x + 0.75f;
								transform.position = pos;
							}
						}
					}
				}
				else
				{
					if (objAnswer != null)
					{
						// On arrival the object that asked for the walk is told, and the character
						// goes back to the idle pose.
						objAnswer.SendMessage("ObjectAnswer");
					}
					StartCoroutine(Action(0, null));
					target = Vector3.zero;
				}
			}
		}
		if (c.customGUI > 0)
		{
			// Slides the panel sideways while a custom GUI is open, and slides it back at double
			// speed when that closes.
			shX = Mathf.MoveTowards(shX, 2 * playerSettings[cAction].coofGShift * c.customGUI, 10 * Time.deltaTime);
		}
		else if (guiStat)
		{
			shX = Mathf.MoveTowards(shX, 0, 20 * Time.deltaTime);
		}
		else
		{
			shX = 0;
		}
	}

	public IEnumerator OnMouseDown()
	{
		if (!dead)
		{
			// clickCount identifies this click. If another click happens during the 5 s wait, this
			// one no longer hides the panel.
			clickCount += 1;
			int cClickCount = clickCount;
			StartCoroutine(c.GUIStat(!guiStat));
			yield return new WaitForSeconds(5);
			if (guiStat && cClickCount == clickCount && c.customGUI == 0)
			{
				StartCoroutine(c.GUIStat(false));
			}
		}
	}

	public void Go(Vector3 v, GameObject g)
	{
		// Walking is blocked while a help message is shown.
		if (c.helpText[0] == string.Empty)
		{
			// Unless already walking, Currect first steps off the current spot and starts the walk
			// pose.
			if (cAction != 1)
			{
				Currect(v);
			}
			else
			{
				Anim(1, 0);
			}
			objAnswer = g;
			target = v;
			// 0.97 is the ground height used for every position set in this class.
			target.y = 0.97f;
		}
	}

	public IEnumerator Action(int v, GameObject g)
	{
		if (cAction != v)
		{
			if (playerSettings[v].staticPos != Vector3.zero)
			{
				if (cAction > 1)
				{
					Currect(playerSettings[v].staticPos);
				}
				else
				{
					Anim(1, 0);
				}
				target = playerSettings[v].staticPos;
				target.y = 0.97f;
				// Within the first half second after a level loads this loop is skipped, so a
				// restored pose snaps into place at once.
				while (Vector3.Distance(transform.position, target) > playerSettings[v].minDist && Time.timeSinceLevelLoad > 0.5f)
				{
					yield return new WaitForEndOfFrame();
				}
				transform.position = playerSettings[v].staticPos;
				target = Vector3.zero;
				if (g != null)
				{
					g.SendMessage("ObjectAnswer");
				}
			}
			if (1 < v)
			{
				Vector3 scale = transform.localScale;
				scale.x = 1;
				transform.localScale = scale;
			}
			for (int i = 0; i < playerSettings.Length; i++)
			{
				// Several settings may share one sprite group. Every setting whose group matches
				// stays active.
				playerSettings[i].spriteGroup.SetActive(playerSettings[v].spriteGroup == playerSettings[i].spriteGroup);
			}
			if (Time.timeSinceLevelLoad > 0.5f)
			{
				// Not run while the level is loading, so restoring a pose at startup leaves the
				// activity flags alone.
				DisableAction();
			}
			Anim(v, 0);
			cAction = v;
		}
	}

	public void Anim(int v, int n)
	{
		// An index past the clip list stops all animation, and a null clip leaves the current one
		// playing.
		if (playerSettings[v].anim.Length > n)
		{
			if (playerSettings[v].anim[n] != null)
			{
				if (Time.timeSinceLevelLoad > 0.5f)
				{
					a.CrossFade(playerSettings[v].anim[n].name, 0.3f);
				}
				else
				{
					a.Play(playerSettings[v].anim[n].name);
				}
			}
		}
		else
		{
			a.Stop();
		}
	}

	public void Currect(Vector3 v)
	{
		// When not idle, the character steps one unit toward v on each axis to leave its spot. A
		// step to the left happens only when z is above -5.
		if (cAction != 0)
		{
			if (v.z > transform.position.z)
			{
				Vector3 pos = transform.position;
				pos.z = pos.z + 1;
				transform.position = pos;
			}
			else
			{
				Vector3 pos = transform.position;
				pos.z = pos.z - 1;
				transform.position = pos;
			}
			if (v.x > transform.position.x)
			{
				Vector3 pos = transform.position;
				pos.x = pos.x + 1;
				transform.position = pos;
			}
			else
			{
				if (transform.position.z > -5)
				{
					Vector3 pos = transform.position;
					pos.x = pos.x - 1;
					transform.position = pos;
				}
			}
		}
		Vector3 grounded = transform.position;
		grounded.y = 0.97f;
		transform.position = grounded;
		// After the step it starts the walk pose (1). Update then moves it to target.
		StartCoroutine(Action(1, null));
	}

	public void OnGUI()
	{
		GUICurrent();
		if (guiStat && c.guiStat)
		{
			float shift = c.cCurrect.x + shX * Cont.guiX;
			if (shift + Cont.guiX * 1.6f > 0 && shift < Screen.width)
			{
				c.ResetGUIColor();
				c.RenderWindow(new Vector2(shift, c.cCurrect.y), new Vector2(Cont.guiX * 1.6f, Cont.guiX * (0.4f * (states.Length + 1))), c.guiColor.a * 0.8f, c.data.name);
				GUI.skin = c.skinTr;
				for (int i = 0; i < states.Length; i++)
				{
					c.cCurrect.y += Cont.guiX * 0.375f;
					// Above half, the red rises as the need empties: at 75% r = 1 - 0.75 + 0.5 =
					// 0.75 and g = 1. Below half, red stays full and green falls: at 25% g = 0.25
					// / 0.5 = 0.5.
					if (states[i].current > states[i].GetLimit() / 2)
					{
						c.guiColor.r = (float)(1 - states[i].current / states[i].GetLimit() + 0.5f);
						c.guiColor.g = 1;
					}
					else
					{
						c.guiColor.r = 1;
						c.guiColor.g = (float)(states[i].current / (states[i].GetLimit() / 2));
					}
					c.guiColor = c.guiColor * c.currectColor;
					GUI.color = c.guiColor;
					// The bar texture is shifted left by the empty fraction, so a full need shows
					// the whole bar.
					GUI.DrawTextureWithTexCoords(new Rect(shift + Cont.guiX * 0.365f, c.cCurrect.y, Cont.guiX * 1.1f, Cont.guiX * 0.3f), c.guiTex[0], new Rect((float)(1 - states[i].current / states[i].GetLimit()), 0, 1, 1));
					GUI.color = c.currectColor;
					Color color = GUI.color;
					color.a = c.guiColor.a;
					GUI.color = color;
					// Icon choice: 2 or 4 when the need is filling, slow or fast compared with
					// speedCoof; 3 when an activity is speeding up its drain; 1 otherwise.
					int s = 1;
					if (states[i].coof < 0)
					{
						if (states[i].coof > -states[i].speedCoof)
						{
							s = 2;
						}
						else
						{
							s = 4;
						}
					}
					else if ((work && c.pc.pcNum != 3) || ((darkness || games) && i == 1) || (c.data.doorEvent > 0 && i == 2))
					{
						s = 3;
					}
					GUI.DrawTexture(new Rect(shift + Cont.guiX * 0.375f, c.cCurrect.y - Cont.guiX * 0.025f, Cont.guiX * 0.35f, Cont.guiX * 0.35f), c.guiTex[s]);
					if (c.data.doorEvent > 0 && i == 2)
					{
						GUI.DrawTexture(new Rect(shift + Cont.guiX * 0.65f, c.cCurrect.y - Cont.guiX * 0.025f, Cont.guiX * 0.35f, Cont.guiX * 0.35f), c.guiTex[s]);
					}
					if (GUI.Button(new Rect(shift + Cont.guiX * 0.075f, c.cCurrect.y - Cont.guiX * 0.025f, Cont.guiX * 0.35f, Cont.guiX * 0.35f), states[i].tex))
					{
						c.helpText[0] = Localization.GetText(states[i].nameNum);
						states[i].about = Percent(states[i]) + "%\n";
						if (i == 2 && c.data.doorEvent > 0)
						{
							// During a door event the time left uses the same hundredfold rate as
							// Update.
							states[i].about += Localization.GetText(17) + c.Space() + c.TextTimer((float)(states[i].current / Mathf.Abs(states[i].coof * 100)));
							states[i].about += "\n" + Localization.GetText(26);
						}
						else if (states[i].coof > 0)
						{
							states[i].about += Localization.GetText(17) + c.Space() + c.TextTimer((float)(states[i].current / states[i].coof));
							if (i == 1 && darkness)
							{
								states[i].about += "\n" + Localization.GetText(18);
								if (c.cTime == 0)
								{
									states[i].about += "\n" + Localization.GetText(19);
								}
								else
								{
									states[i].about += "\n" + Localization.GetText(20);
								}
							}
						}
						else if (states[i].current < states[i].GetLimit())
						{
							// A negative coof fills the need, so the time to full is the missing
							// amount divided by -coof.
							states[i].about += Localization.GetText(21) + "\n" + c.TextTimer((float)((states[i].GetLimit() - states[i].current) / -states[i].coof));
							if (i == 1 && !darkness)
							{
								states[i].about += "\n" + Localization.GetText(22);
								if (c.cTime == 0)
								{
									states[i].about += "\n" + Localization.GetText(23);
								}
								else
								{
									states[i].about += "\n" + Localization.GetText(24);
								}
							}
						}
						else
						{
							states[i].about += Localization.GetText(25);
						}
						c.helpText[1] = states[i].about;
						if (c.data.speedTime <= 0 && i == 1)
						{
							c.CreateSpeedButtons();
						}
					}
				}
				GUICurrent();
			}
		}
	}

	public int Percent(PlayerState v)
	{
		// Rounds current as a percentage of the limit. For example, 40 of a limit of 200 gives 20.
		return (int)Mathf.Round((float)(v.current / (v.GetLimit() / 100)));
	}

	public void GUICurrent()
	{
		c.GUICurrent(transform.position, new Vector2((playerSettings[cAction].guiCurrect.x - 0.85f) * Cont.guiX, (transform.position.z + 2) * Cont.guiX * 0.1f + playerSettings[cAction].guiCurrect.y * Cont.guiX - Cont.guiX * 2));
	}

	public void Dead(int v, bool s)
	{
		// Grounds the character, forces the death pose and sets dead, which stops all decay in
		// Update. s is true when the death was found at load.
		Vector3 grounded = transform.position;
		grounded.y = 0.97f;
		transform.position = grounded;
		StartCoroutine(Action(4, null));
		dead = true;
		c.Dead(v, s);
	}

	public void Work(bool v)
	{
		if (work != v)
		{
			float nSpeed;
			if (v)
			{
				if (c.pc.pcNum == 0)
				{
					// Each entry factor here has a matching exit factor below (5 and 0.2, 2.5 and
					// 0.4, 1.25 and 0.8). Each pair multiplies to 1.
					nSpeed = 5;
				}
				else if (c.pc.pcNum != 3)
				{
					nSpeed = 2.5f;
				}
				else
				{
					nSpeed = 1.25f;
				}
				Anim(2, 1);
				c.SetAction(c.pc.co.actions[1]);
				cAction2 = 1;
				Aquarium(1);
			}
			else
			{
				if (c.pc.pcNum == 0)
				{
					nSpeed = 0.2f;
				}
				else if (c.pc.pcNum != 3)
				{
					nSpeed = 0.4f;
				}
				else
				{
					nSpeed = 0.8f;
				}
				Aquarium(0);
			}
			states[0].coof *= nSpeed;
			states[1].coof *= nSpeed;
			states[2].coof *= nSpeed;
			work = v;
		}
	}

	public void Internet(bool v)
	{
		if (internet != v)
		{
			if (v)
			{
				// Multiplying by -2 makes need 2 fill while browsing. Multiplying by -0.5 on exit
				// restores the original sign and size.
				states[2].coof *= -2;
				Anim(2, 2);
				c.SetAction(c.pc.co.actions[0].actions[1]);
				cAction2 = 2;
				Aquarium(2);
			}
			else
			{
				states[2].coof *= -0.5f;
				Aquarium(0);
			}
			internet = v;
		}
	}

	public void Games(bool v)
	{
		if (games != v)
		{
			float nb = 8;
			if (v)
			{
				// Games are refused on computers 1 and 3. The flag stays false, so a later
				// Games(false) makes no change.
				if (c.pc.pcNum != 1 && c.pc.pcNum != 3)
				{
					states[1].coof *= 2;
					if (c.pc.pcNum == 2)
					{
						nb = 32;
					}
					states[2].coof *= -nb;
					Anim(2, 1);
					c.SetAction(c.pc.co.actions[0].actions[2]);
					cAction2 = 4;
					Aquarium(2);
					games = v;
				}
				else
				{
					c.Error(Localization.GetText(259));
				}
			}
			else
			{
				if (c.pc.pcNum == 2)
				{
					nb = 0.03125f;
				}
				else
				{
					nb = 0.125f;
				}
				states[1].coof *= 0.5f;
				states[2].coof *= -nb;
				Aquarium(0);
				games = v;
			}
		}
	}

	public void Sleep(bool v)
	{
		if (sleep != v)
		{
			if (v)
			{
				states[1].coof *= -5;
				if (c.data.pillow != 0)
				{
					// The pillow factor is undone with its reciprocal on waking. Both steps negate
					// the sign.
					states[2].coof *= -c.pillowCoof[c.data.pillow - 1];
				}
				c.SetAction(c.bed.co.actions[1]);
				cAction2 = 3;
			}
			else
			{
				states[1].coof *= -0.2f;
				if (c.data.pillow != 0)
				{
					states[2].coof *= -(1 / c.pillowCoof[c.data.pillow - 1]);
				}
			}
			sleep = v;
		}
	}

	public void Darkness(bool v)
	{
		if (darkness != v)
		{
			if (v)
			{
				states[1].coof *= 1.25f;
			}
			else
			{
				states[1].coof *= 0.8f;
			}
			darkness = v;
		}
	}

	public void Cat(bool v, int s)
	{
		if (cat != v)
		{
			if (v)
			{
				// Cat play makes need 2 fill at 16 times its rate. Multiplying by -0.0625 on exit
				// restores the original.
				states[2].coof *= -16;
				StartCoroutine(Action(5, null));
				Anim(5, s);
				c.SetAction(183, 199);
				// s is also the clip index in the cat settings and is offset by 4 to give codes 5
				// to 7.
				cAction2 = 4 + s;
			}
			else
			{
				states[2].coof *= -0.0625f;
			}
			cat = v;
		}
	}

	public void Shop(bool v)
	{
		Anim(2, 0);
		StartCoroutine(c.GUIStat(false));
		StartCoroutine(CameraCont.use.Shop(v));
	}

	public IEnumerator Eat()
	{
		// The activity is saved before DisableAction clears it, so it can be resumed once eating
		// is done.
		int ccAction2 = cAction2;
		DisableAction();
		Anim(2, 3);
		yield return new WaitForSeconds(1);
		if (c.data.cEat == 0)
		{
			// Each unit of n is a separate step in PlusStates. For example, 15 adds 15 × 2592 =
			// 38880 over 15 frames.
			yield return StartCoroutine(PlusStates(0, 15));
			yield return StartCoroutine(PlusStates(2, -20));
		}
		else if (c.data.cEat == 1)
		{
			yield return StartCoroutine(PlusStates(0, 20));
			// Random.Range with integer bounds returns 0 or 1, so each outcome has an even chance.
			if (Random.Range(0, 2) == 1)
			{
				yield return StartCoroutine(PlusStates(2, 10));
				c.helpText[1] = Localization.GetText(94);
			}
			else
			{
				yield return StartCoroutine(PlusStates(2, -10));
				c.helpText[1] = Localization.GetText(95);
			}
			c.helpText[0] = Localization.GetText(93);
		}
		else if (c.data.cEat == 2)
		{
			yield return StartCoroutine(PlusStates(0, 25));
			yield return StartCoroutine(PlusStates(2, 20));
		}
		else if (c.data.cEat == 3)
		{
			yield return StartCoroutine(PlusStates(0, 50));
			yield return StartCoroutine(PlusStates(2, 20));
		}
		else if (c.data.cEat == 4)
		{
			yield return StartCoroutine(PlusStates(0, 80));
			yield return StartCoroutine(PlusStates(2, 60));
		}
		c.data.cEat = 0;
		if (ccAction2 != 0)
		{
			SetAction2(ccAction2);
		}
		else
		{
			Anim(2, 0);
		}
		StartCoroutine(c.Sync(0));
	}

	public IEnumerator PlusStates(int s, int n)
	{
		// Applies n steps of 2592, one per frame, and subtracts them when n is negative. There is
		// no clamp here: Update limits the value on the next frame.
		yield return new WaitForEndOfFrame();
		int i;
		if (n > 0)
		{
			i = 0;
			while (i < n)
			{
				states[s].current += 2592;
				yield return new WaitForEndOfFrame();
				i += 1;
			}
		}
		else
		{
			i = 0;
			while (i > n)
			{
				states[s].current -= 2592;
				yield return new WaitForEndOfFrame();
				i -= 1;
			}
		}
	}

	public void Aquarium(int v)
	{
		// Only works once shop item 4/0 is owned. The previous mode's factor is undone before the
		// new one is applied.
		if (c.data.shop[4].items[0].stat && aquariumStat != v)
		{
			if (aquariumStat == 1)
			{
				states[2].coof *= 1.25f;
			}
			else if (aquariumStat == 2)
			{
				states[2].coof *= 0.8f;
			}
			if (v == 1)
			{
				states[2].coof *= 0.8f;
			}
			else if (v == 2)
			{
				states[2].coof *= 1.25f;
			}
			aquariumStat = v;
		}
	}

	public void PlusStateFromCurrent(float v, int s)
	{
		// Adds v percent of the current percentage, cut down to a whole number. For example, v =
		// 50 at 40% gives 20 steps.
		StartCoroutine(PlusStates(s, (int)(v / 100f * Percent(states[s]))));
	}

	public void DisableAction()
	{
		// Each toggle only acts if its activity is on, so this brings all rates back to their base
		// values and leaves them unchanged otherwise.
		Work(false);
		Internet(false);
		Sleep(false);
		Games(false);
		Cat(false, 0);
		Aquarium(0);
		c.SetAction(null);
		cAction2 = 0;
	}
}
