/*
 * Event that, when started, pushes its localized title and body, window options, picture and
 * answers into the shared Cont controller. With autoAnswer set, it runs the first answer
 * immediately instead.
 */
using UnityEngine;


[System.Serializable]
public class MainEvent : Event
{
	public int num;
	public string text;
	public int textNum;
	public bool textNewLine;
	public Texture tex;
	public int windowSize;
	public bool backButton;
	public bool bigButton;
	public bool autoAnswer;
	public bool blockButton;
	public ChildEvent[] answer;

	public virtual void Start()
	{
		// An index of 0 keeps the serialized string.
		if(nameNum != 0)
		{
			name = Localization.GetText(nameNum);
		}
		Cont.use.helpText[0] = name;
		if(textNum != 0)
		{
			text = Localization.GetText(textNum);
		}
		// Each {0} in the text becomes a line break.
		if(textNewLine)
		{
			Cont.use.helpText[1] = string.Format(text,"\n");
		}
		else
		{
			Cont.use.helpText[1] = text;
		}
		// A windowSize of 0 or less leaves the current window options.
		if(windowSize > 0)
		{
			Cont.use.SetEventOption(windowSize, backButton);
		}
		Cont.use.blockButton = blockButton;
		Cont.use.SetTex(tex);
		if(answer.Length > 0)
		{
			if(!autoAnswer)
			{
				Cont.use.SetOption(answer);
				Cont.use.bigOptionButton = bigButton;
			}
			else
			{
				EventsCont.use.ChildEventStart(answer[0]);
			}
		}
	}
}
