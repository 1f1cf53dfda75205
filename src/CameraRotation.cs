/*
 * Turns this object every frame to face a target, which is the Player-tagged object found at start
 * or the main camera when CameraRotate is set, then subtracts the currect Euler offset.
 */
using UnityEngine;

[System.Serializable]
public class  CameraRotation : MonoBehaviour {

	public  GameObject target;
	public  bool  FindPlayer;
	public  bool  CameraRotate;
	private Vector3 relativePos;
	private   Quaternion rotation;

	public  Vector3  currect;

	 void Start () {
		if(FindPlayer){
			target = GameObject.FindWithTag ("Player");
		}
	}

	void Update () {
		if(CameraRotate && Camera.main!=null){
			target = Camera.main.gameObject;
		}
		if(target!=null){
			relativePos =  target.transform.position-transform.position;
			rotation = Quaternion.LookRotation(relativePos);
			transform.rotation = rotation;
			// The offset is taken from each axis, e.g. currect (0,180,0) leaves it facing away.
			transform.eulerAngles=transform.eulerAngles-currect;
		}
	}
}
