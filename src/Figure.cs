/*
 * Shows a figure sprite chosen by index, or none for -1, and keeps the previous index so a change
 * can be undone. The camera rotation runs only while a sprite is shown.
 */
using UnityEngine;

[System.Serializable]
public class Figure : MonoBehaviour {
	public int num = -1;
	public SpriteRenderer r;
	public CameraRotation cm;

	int oldFigure = -1;
	
	public void SetFigure (int v) {
		oldFigure = num;
		if (v != -1) {
			r.sprite = Cont.use.figureSprites [v];
		} else {
			r.sprite = null;
		}
		cm.enabled = r.sprite != null;
		num = v;
	}
	
	/// <summary>
	/// Restores the previous figure unless there was none or it equals v; otherwise clears it.
	/// </summary>
	public void CancelFigure (int v) {
		if (oldFigure != -1 && oldFigure != v) {
			r.sprite = Cont.use.figureSprites[oldFigure];
			num = oldFigure;
		} else {
			r.sprite = null;
			num = -1;
		}
		cm.enabled = r.sprite != null;
	}

	public void ResetOld () {
		oldFigure = num;
	}
}
