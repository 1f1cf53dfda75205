/*
 * While the player is inside this trigger and cAction is 1, keeps them out of the area beyond x
 * and z.
 */
using UnityEngine;

[System.Serializable]
public class PlayerBypass : MonoBehaviour {

	public float x=-2;
	public float z=-4;

	bool  stat;		
	private Transform player;
	
	void  Start (){			
		player=Cont.use.player.transform;
	}
	
	void Update (){
		if(stat){
			if(player.position.z>z && player.position.x>x &&
			   Cont.use.player.cAction==1){

				// Clamps the shallower axis, e.g. at (-1,-2) the z depth of 2 beats the x depth of
				// 1, so x becomes -2.
				if(player.position.z-z-(player.position.x-x)>0){
					var p=player.position;
					p.x=x;
					player.position=p;
				}else{
					var p=player.position;
					p.z=z;
					player.position=p;
				}
			}
		}
	}
	
	void  OnTriggerEnter ( Collider c  ){		
		if(c.CompareTag("Player")){
			stat=true;
		}
	}
	

	void  OnTriggerExit ( Collider c  ){		
		if(c.CompareTag("Player")){
			stat=false;
		}
	}
	
	
}
