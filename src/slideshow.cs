/*
 * Shows the tex frames on the material one per interval and loops while enabled.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class slideshow : MonoBehaviour {
	
	public Texture[] tex;	
	public float interval=0.03f;
	private int eventNum;	
	
	public Material mat;//background image will go here
		
	
	void  OnEnable (){
		// Bumping eventNum makes any older coroutine stop changing textures.
		eventNum++;
		StartCoroutine (Slide());
	}
	

	
	IEnumerator  Slide (){
		int cEvent=eventNum;

		for (var i=0;i<tex.Length;i++) {
			// Null frames are skipped without waiting.
			if(tex.Length>i && eventNum==cEvent && tex[i]!=null && enabled){
				if(mat==null){
					// Falls back to the renderer's material when none is assigned.
					mat = GetComponent<Renderer>().material;//inst
				}

				mat.SetTexture ("_MainTex", tex[i]);
				yield return new WaitForSeconds(interval);
			}
		}
		yield return new WaitForSeconds(interval);
		if(enabled && eventNum==cEvent && gameObject.activeInHierarchy){
			OnEnable();
		}
	}
	
	
	
}
