/*
 * Plays the door's open animation and the shared DoorOpen coroutine, then closes the door after
 * two seconds when doorEvent is zero.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Door:Interactive{

	public Animation a;
	/// <summary>
	/// Set while open, so repeat calls do nothing until Close runs.
	/// </summary>
	private bool work=false;

	public override IEnumerator  ObjectAnswer (){
		if(!work){
		work=true;
		StartCoroutine(Cont.use.DoorOpen());
		a.Play("open");
		if(Cont.use.data.doorEvent==0){
		yield return new WaitForSeconds(2);
		Close();
		}
		}
	}

	public override void Close (){
		if(work){
		a.Play("close");
		work=false;
		}
	}
}
