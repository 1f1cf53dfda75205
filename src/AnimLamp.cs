/*
 * Clicking the lamp cross-fades to "hitLamp" and, if no further click comes within 2.5 seconds,
 * plays "lamp" again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AnimLamp : MonoBehaviour {

	public Animation anim;	
	private int clickCount;
	
	IEnumerator  OnMouseDown (){
		anim.Stop();		
		clickCount ++;		
		// Each click keeps its own count, so a newer click cancels this return.
		var cClickCount =clickCount;		
		anim.CrossFade("hitLamp", 0.5f);		
		yield return new WaitForSeconds(2.5f);		
		if(cClickCount==clickCount){
			anim.Play("lamp");	
		}
	}
	
	
	
}
