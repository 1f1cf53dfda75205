/*
 * Samples timeScale/deltaTime into each fpss slot, averages them into fpsValue, then restarts, and
 * shows the value near the bottom-left corner.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class fps : MonoBehaviour {
	
	
	public int fpsValue;//output product
	private float currentTime=0.1f;
	public float[]  fpss;
	
	[System.NonSerialized]
	public  static fps use;

	public bool showFPS=true;
	private float fpsSum;
	
	
	void  Start (){				
		use=this;
	}
	
	void  OnEnable (){		
		fpsSum=0;		
		// With no slots there is nothing to average, so the component disables itself.
		if (fpss.Length!=0) {
			StartCoroutine(FPS());
		}else{
			Debug.LogError("FPS FAIL", gameObject);
			enabled=false;
		}
	}
	
	IEnumerator FPS () {
		int i=0;
		while (i<fpss.Length) {
			fpss[i] = Time.timeScale / Time.deltaTime;
			fpsSum+=fpss[i];
			yield return new WaitForSeconds(Time.deltaTime);
			i++;
		}
		
		fpsValue = Mathf.RoundToInt(fpsSum/fpss.Length);
		// Resets the sum and starts a new round, e.g. ten samples of 60 give 60.
		OnEnable();		
	}
	
	void  OnGUI (){		
		if (showFPS && fpsValue !=0) {
			GUI.Label( new Rect(10,Screen.height-30,200,50) ,"FPS: "+fpsValue);
		}
	}
	
	
	
}
