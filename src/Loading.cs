/*
 * Before the Main scene opens, this pulls saves from a sync server when a stored sync record
 * exists, while a dot animation runs. The scene loads in the background and only becomes active
 * once TextLoading allows it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Loading : MonoBehaviour {

	public TextMesh lText;		
	private   AsyncOperation async;

	public string[] saves;
	
	 string[] syncLog;
	public string server="http://game-sync.example/simulator/sync/";
	
	IEnumerator Start() {			
		StartCoroutine(TextLoading());
		
		// sync		
		if(PlayerPrefs.HasKey ("sync")){	
			// Fields 0 and 1 are sent as log and pass, field 2 holds the last server number, and
			// field 3 is written back unchanged.
			syncLog=PlayerPrefs.GetString("sync").Split(';');
			
			if (syncLog.Length>3){				
				
				// Check					
				string url=string.Format(server+"getNum.php?log={0}&pass={1}",System.Uri.EscapeDataString(syncLog[0]), System.Uri.EscapeDataString(syncLog[1]));
				// A random value makes every request URL differ.
				url+="&t="+Random.value;
				
				WWW www= new WWW(url);
				yield return www;
				
				if (string.IsNullOrEmpty(www.error) && www.text!="logerror") {
					
					// Saves are downloaded only when the server number differs from the stored
					// one.
					if(www.text!=syncLog[2]){
						
						Debug.Log ("load");
						
						syncLog[2]=www.text;
						
						for(var i=0; i<saves.Length ; i++){	
							
							//from server
							url=string.Format(server+"get{2}.php?log={0}&pass={1}",System.Uri.EscapeDataString(syncLog[0]), System.Uri.EscapeDataString(syncLog[1]), i+1);
							url+="&t="+Random.value;
							
							www = new WWW(url);
							yield return www;
							
							if (string.IsNullOrEmpty(www.error)) {
								PlayerPrefs.SetString(saves[i], www.text);
							}else{
								// A failed download clears the stored number, so the next start
								// fetches again.
								syncLog[2]="";
							}
							
							
						}
					}
					
					// Save sync
					PlayerPrefs.SetString("sync", syncLog[0]+";"+syncLog[1]+";"+syncLog[2]+";"+syncLog[3]);
					
				}			
				
				
			}			
		}
	
		async = Application.LoadLevelAsync("Main");
		async.allowSceneActivation=false;		
	}
	
	IEnumerator TextLoading (){			
		int i=0;
		int loop=0;
		while (i<4) {
			lText.text=lText.text+".";	
			i ++;
			
			// After four dots one cycle ends, and activation is allowed only once the load exists
			// and more than three cycles have passed.
			if(i>3){				
				loop++;
				
				if (async!=null && loop>3) {
					async.allowSceneActivation=true;
				}else{
					lText.text="Loading";
					i=0;
				}
				
			}
			yield return new WaitForSeconds(0.05f);
		}
		
	}
	
}
