using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the objects that answer a click (Door): the members they override, doing nothing here.
/// </summary>
[System.Serializable]
public class Interactive : MonoBehaviour {

	public virtual IEnumerator ObjectAnswer (){
		yield break;
	}

	public virtual void Close (){
	}
}
