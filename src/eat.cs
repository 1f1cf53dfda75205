/*
 * A click outside the shop calls EatSelect(0), or starts event 3 for coffee.
 */
using UnityEngine;

[System.Serializable]
public class eat : MonoBehaviour {
	
	public  bool  coffee;	
	
	void OnMouseDown () {		
		if(Cont.use.shop==false){
			if(!coffee){
				Cont.use.EatSelect(0);				
			}else{
				Cont.use.EventStart(3);
			}
		}
	}
	

}
