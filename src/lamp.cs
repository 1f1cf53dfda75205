/*
 * LampTurn toggles ib, saves its state when saveNum is set, and colours action actionNum green
 * when on, white when off.
 */
using UnityEngine;

[System.Serializable]
public class lamp : MonoBehaviour {

	public ClickObject co;
	public int actionNum=2;
	public GameObject ib;
	public int saveNum=-1;
	
	void  Start (){
		// -1 means the state is neither saved nor restored.
		if(saveNum!=-1){
			ib.SetActive(Cont.use.data.lampStat[saveNum]);
			ButtonColor();
		}
	}
	
	void LampTurn () {
		ib.SetActive(!ib.activeInHierarchy);
		if(saveNum!=-1){
			Cont.use.data.lampStat[saveNum]=ib.activeInHierarchy;
		}
		ButtonColor();
	}
	
	void  ButtonColor (){		
		if(ib.activeInHierarchy){
			co.actions[actionNum].textColor=Color.green;
		}else{
			co.actions[actionNum].textColor=Color.white;
		}
	}		
	
}
