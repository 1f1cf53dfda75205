/*
 * Singleton that loads one language file from Resources and serves its lines by 1-based index.
 * Awake keeps the first instance across scene loads, picks the language from PlayerPrefs or the
 * system language, and splits the file into lines. GetText and GetArray read those lines, so they
 * depend on Awake having run.
 */
using UnityEngine;


[System.Serializable]
public class Localization : MonoBehaviour
{
	[System.NonSerialized]
	public static Localization use;
	
	public string folder = "Language";

	private int size = 500;

	private string currentLanguage;
	public string saveName;

	private string[] text;

	private TextAsset currentFile;

	public virtual void Awake()
	{
		if(use == null)
		{
			DontDestroyOnLoad(gameObject);
			use = this;
			ResetPath();
			// The first line of the file is kept as the current language name.
			currentLanguage = use.text[0];
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public static string GetText(int v)
	{
		// Index 0 or past the end yields an empty string; v = 3 returns text[2].
		if(v > 0 && v <= use.text.Length)
		{
			return use.text[v-1];
		}
		else
		{
			return string.Empty;
		}
	}

	public static string[] GetArray(int v, string s)
	{
		// Splits on the first character of s only.
		return use.text[v-1].Split(s[0]);
	}

	//Path
	public virtual void ResetPath()
	{
		saveName = PlayerPrefs.GetString("lang");
		if(saveName == string.Empty)
		{
			// Russian, Ukrainian and Belarusian systems share one file.
			if(Application.systemLanguage == SystemLanguage.Russian||Application.systemLanguage == SystemLanguage.Ukrainian||Application.systemLanguage == SystemLanguage.Belarusian)
			{
				saveName = "Русский";
			}
			else if(Application.systemLanguage == SystemLanguage.Japanese)
			{
				saveName = "Japanese";
			}
			else if(Application.systemLanguage == SystemLanguage.German)
			{
				saveName = "German";
			}
			else
			{
				saveName = "English";
			}
		}

		currentFile = (TextAsset)Resources.Load(folder + "/" + saveName);
		text = currentFile.text.Split('\n');
	}
}
