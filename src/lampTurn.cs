/*
 * Toggles a lamp's light and mesh together and stores the state in Cont's data.
 */
using UnityEngine;


[System.Serializable]
public class lampTurn : MonoBehaviour
{
	public GameObject lightObj;
	public GameObject lampMesh;

	public virtual void ObjectAnswer()
	{
		// Inverts the stored flag rather than reading the objects.
		Lamp(!Cont.use.data.lamp);
	}
	
	public virtual void Lamp(bool v)
	{
		lightObj.SetActive(v);
		lampMesh.SetActive(v);
		Cont.use.data.lamp = v;
	}
}
