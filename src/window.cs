/*
 * ObjectAnswer opens or closes the curtain, whose width and offset animate each frame. While cTime
 * is 0, ambient light and the times[0] light intensities follow how far it is open.
 */
using UnityEngine;

[System.Serializable]
public class window : MonoBehaviour {

	public Transform curtain;

	private float curtainSize=1;

	public Color closeWindowColor;
	private Color cColor;

	public ClickObject co;

	public Cont c;
	
	void Start () {		
		cColor=c.times[0].dirLight;		
		GetWindowSetting ();

		var s=curtain.localScale;
		s.x=curtainSize;
		curtain.localScale=s;
	}
	
	
	void Update () {
		
		var s=curtain.localScale;
		// Width moves 2 units per second toward 0.15 when open or 1 when closed.
		s.x=Mathf.MoveTowards (s.x, curtainSize, 2*Time.deltaTime);
		curtain.localScale=s;
		
		// Shifting by half the lost width keeps one edge fixed, e.g. width 0.15 gives x 0.425.
		var a=(1-curtain.localScale.x)/2;
		var p=curtain.localPosition;
		p.x=a;
		curtain.localPosition=p;
		
		if(c.cTime==0){
			RenderSettings.ambientLight= Color.Lerp (RenderSettings.ambientLight, cColor, Time.deltaTime*5);			
			for(var i=0;i<c.times[0].lights.Length && i<c.times[0].intensity.Length; i++){
				// The factor is 1-width+0.15, so closed gives x plus 15% of the range and fully
				// open gives y.
				c.times[0].lights[i].intensity=(c.times[0].intensity[i].y-c.times[0].intensity[i].x)*(1-curtain.localScale.x+0.15f)+c.times[0].intensity[i].x;
			}
		}
	}

	void ObjectAnswer () {
		c.data.windowOpen=!c.data.windowOpen;
		GetWindowSetting ();
	}
	

	void  GetWindowSetting (){		
		if(c.data.windowOpen){
			curtainSize=0.15f;
			cColor=c.times[0].dirLight;			
		}else{
			curtainSize=1;
			cColor=closeWindowColor;
		}
	}
}
