/*
 * Per-player settings for clips, sprites, position, minimum distance and GUI offsets.
 */
using UnityEngine;

[System.Serializable]
public class  PlayerSetting{
	public string name;
	public  AnimationClip[]  anim;
	public  GameObject  spriteGroup;
	public  bool once;
	public  Vector3  staticPos;
	public  float minDist=2;
	public  Vector2  guiCurrect;
	public  float coofGShift=1f;
}
