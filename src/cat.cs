/*
 * Drives a cat that wanders between random points, idles and joins player interactions, tracked by
 * cAction, which also indexes playerSettings. Update walks toward target while cAction is 0 and
 * picks a new random action on arrival. It also keeps the ClickObject menu beside the cat and
 * swaps sprite sorting order by depth against the player. Actions 3 and above are player
 * interactions started through PlayerAction and released once the player's cAction leaves 5. The
 * drop flag marks a cat that was carried and is falling back down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class cat : MonoBehaviour
{
	//Anim
	public PlayerSetting[] playerSettings;
	public Vector2 posMin;
	public Vector2 posMax;
	public Animation a;
	Vector3 target;
	int cAction;
	float speed;

	//GUI
	public ClickObject co;
	Vector3 guiX;
	bool drop;

	public SpriteRenderer[] allSprite;

	public virtual void Start()
	{
		// Starts at -10; Update then toggles between -10 and 10.
		PlusSortingOrder(-10);
	}

	public virtual void Update()
	{
		if (cAction == 0)
		{
			// A zero target also counts as arrived, so the first frame picks an action.
			if (target != transform.position && target != Vector3.zero)
			{
				transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
				// Facing is set by scale sign: -0.75 when moving right.
				if (transform.position.x < target.x) //Flip
				{
					transform.localScale = new Vector3(-0.75f, transform.localScale.y, transform.localScale.z);
				}
				else if (transform.position.x != target.x)
				{
					transform.localScale = new Vector3(0.75f, transform.localScale.y, transform.localScale.z);
				}
			}
			else
			{
				RandomAction();
			}
		}

		if (cAction < 3)
		{
			if (co.MenuStat() && !drop)
			{
				co.objName = Cont.use.data.catName;
				guiX.z = Mathf.Abs(Cont.use.player.transform.position.x - transform.position.x);
				// Within 1.5 of the player the menu shifts away by the overlap: distance 0.5 with
				// the player on the left gives guiX.x = -1.
				if (guiX.z < 1.5f)
				{
					if (Cont.use.player.transform.position.x < transform.position.x)
					{
						guiX.x = -(1.5f - guiX.z);
					}
					else if (Cont.use.player.transform.position.x > transform.position.x)
					{
						guiX.x = 1.5f - guiX.z;
					}
				}
				else
				{
					guiX.x = 0;
				}
				// guiX.y eases toward guiX.x at 10 units per second, so the menu slides instead of
				// jumping.
				guiX.y = Mathf.MoveTowards(guiX.y, guiX.x, Time.deltaTime * 10);
				// The menu is lowered 0.5 per action and by half of z + 7.
				co.customGUIPosition = transform.position + new Vector3(-1 - guiX.y, 3.75f - co.actions.Length * 0.5f - (7 + transform.position.z) / 2, 0);
			}
		}
		else if (Cont.use.player.cAction != 5)
		{
			StartCoroutine_Auto(SetAction(0, false));
		}

		if (Cont.use.player.transform.position.z < transform.position.z)
		{
			// It shifts only from the opposite extreme, so repeated frames add nothing.
			if (allSprite[0].sortingOrder == 10)
			{
				PlusSortingOrder(-20);
			}
		}
		else
		{
			if (allSprite[0].sortingOrder == -10)
			{
				PlusSortingOrder(20);
			}
		}
	}

	public virtual void OnTriggerStay(Collider v)
	{
		if (cAction < 3)
		{
			if (!drop)
			{
				if (v.CompareTag("Player"))
				{
					// Touching the player interrupts idling and resumes walking at speed 4.
					if (cAction != 0)
					{
						StartCoroutine_Auto(SetAction(0, true));
					}
					SetSpeed(4);
				}
			}
		}
	}

	public virtual void RandomAction()
	{
		// Picks 0, 1 or 2; crossfades only when leaving a non-player action.
		StartCoroutine_Auto(SetAction(UnityEngine.Random.Range(0, 3), cAction < 3));
	}

	public virtual void SetTarget(Vector3 v)
	{
		cAction = 0;
		target = v;
		if (!drop)
		{
			SetSpeed(4);
		}
		else
		{
			DropSpeed();
		}
		Anim(0, !drop);
	}

	public virtual IEnumerator SetAction(int v, bool smooth)
	{
		if (v == 0)
		{
			if (!drop)
			{
				target = new Vector3(Random.Range(posMin.x, posMax.x), -1, Random.Range(posMin.y, posMax.y));
			}
			else
			{
				target = transform.position;
				target.y = -1;
			}
			// This must run before cAction is overwritten: a cat leaving action 5 is dropping, so
			// it falls straight down from where it is.
			drop = cAction == 5;
			if (!drop)
			{
				// The integer Range(1, 2) returns 1.
				SetSpeed(Random.Range(1, 2));
			}
			else
			{
				DropSpeed();
			}
		}
		else
		{
			if (v < 3)
			{
				drop = false;
			}
			SetSpeed(0);
		}

		cAction = v;

		// While dropping, the walk animation is not replayed.
		if (!drop || (drop && v != 0))
		{
			Anim(v, smooth);
		}

		// One-shot actions last 2 to 4 whole seconds, then pick a new random action unless the
		// state changed meanwhile.
		if (playerSettings[v].once)
		{
			yield return new WaitForSeconds(Random.Range(2, 5));
			if (cAction != 0 && cAction == v)
			{
				RandomAction();
			}
		}
	}

	public virtual void Anim(int v, bool smooth) // Play Animation
	{
		if (playerSettings[v].anim.Length == 0)
		{
			a.Stop();
		}
		else
		{
			var clip = playerSettings[v].anim[Random.Range(0, playerSettings[v].anim.Length)];
			if (smooth)
			{
				a.CrossFade(clip.name, 0.5f);
			}
			else
			{
				a.Play(clip.name);
			}
		}
	}

	public virtual void PlayWithPlayer()
	{
		StartCoroutine_Auto(PlayerAction(1));
	}

	public virtual void Caress()
	{
		StartCoroutine_Auto(PlayerAction(2));
	}

	public virtual void PickUp()
	{
		StartCoroutine_Auto(PlayerAction(3));
	}

	public virtual IEnumerator PlayerAction(int v)
	{
		StartCoroutine_Auto(Cont.use.ButtonClick());
		// Player-action settings sit at index 2 + v, so v values 1 to 3 map to 3 to 5.
		Vector3 t = Cont.use.player.transform.position - playerSettings[2 + v].staticPos;
		// Early in a level the cat snaps into place instead of walking.
		if (Time.timeSinceLevelLoad > 0.5f)
		{
			drop = (v == 3);
			SetTarget(t);
			// Waits until MoveTowards lands exactly on the target.
			while (target != transform.position)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		else
		{
			transform.position = t;
		}
		if (v == 2)
		{
			// The player's action-5 guiCurrect.y is 2 for caressing and 0 otherwise.
			Cont.use.player.playerSettings[5].guiCurrect.y = 2;
		}
		else
		{
			Cont.use.player.playerSettings[5].guiCurrect.y = 0;
		}
		Cont.use.player.Cat(true, v);
		StartCoroutine_Auto(SetAction(2 + v, false));
	}

	public virtual void SetSpeed(float v)
	{
		speed = v;
		// Walk clip speed follows movement: speed 4 plays it at 4/3.
		a["walk"].speed = v / 3;
	}

	public virtual void DropSpeed()
	{
		speed = 10;
		// Falls fast with the walk clip frozen.
		a["walk"].speed = 0;
	}

	public virtual void PlusSortingOrder(int v)
	{
		foreach (SpriteRenderer i in allSprite)
		{
			i.sortingOrder += v;
		}
	}
}
