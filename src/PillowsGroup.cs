/*
 * Offers one click-menu entry per pillow item. Clicking shows only owned pillows other than the
 * current one, and choosing an entry stores it.
 */
using UnityEngine;

[System.Serializable]
public class PillowsGroup : MonoBehaviour {

	public ClickObject co;
	public PC pc;
	public Transform targetGUI;

	/// <summary>
	/// Builds the actions from pc.item[0], each sending SetPillow with its own index.
	/// </summary>
	void  Reset (){				
		co=GetComponent<ClickObject>();		
		pc=FindObjectOfType<PC>();

		co.actions=new MainActions[pc.item[0].item.Length];
		
		for(var i=0; i<co.actions.Length; i++){	
			
			co.actions[i]=new MainActions();
			co.actions[i].name=pc.item[0].item[i].name;
			co.actions[i].nameNum=pc.item[0].item[i].nameNum;
			co.actions[i].controller=gameObject;
			co.actions[i].textColor=Color.white;	
			co.actions[i].message="SetPillow";
			co.actions[i].messageNum=i;
		}		
	}
	
	
	void Update () {
		if(co.enabled){
			co.customGUIPosition=targetGUI.position;
		}
	}

			
	void OnMouseDown () {				
		if(!co.enabled){
			ObjectAnswer();
		}
	}
	

	void  ObjectAnswer (){		
		Debug.Log(name);
		var a=0;
		for(var i=0; i<co.actions.Length; i++){			
			// The pillow number is one-based, e.g. pillow 2 hides entry 1.
			co.actions[i].hide=!Cont.use.data.shop[0].items[i].stat || 
				Cont.use.data.pillow-1==i;
			
			if(!co.actions[i].hide)
				a++;
		}		
		// The menu opens only if at least one entry is still visible.
		co.enabled=a!=0;
	}
	

	
	
	void  SetPillow ( int v ){			
		Cont.use.data.pillow=v+1;
		Cont.use.data.pillowBack=false;			
		Cont.use.PillowReset();	
	}
	
	
}
