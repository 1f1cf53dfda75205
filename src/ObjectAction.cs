using UnityEngine;

/// <summary>
/// Extends Action with three serialized fields and no behaviour of its own.
/// </summary>
[System.Serializable]
public class  ObjectAction : Action{
	
	public string  messageHimself;//внутренние функции	
	public int  num;
	public bool  disableAction=true;//false - работает если состояние кнопки не изменяется
			
}
