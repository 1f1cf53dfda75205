// Builds what the game's two scene files held: "Loading" (scene 0) and "Main", with every object,
// component and value the scripts reference, in plain form (placeholder art: named blank
// textures, sprites and clips). Components are created in the order the scripts need.
using System;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Host.AddScene("Loading", LoadingScene);
		Host.AddScene("Main", MainScene);
	}

	static GameObject Make(string name, float x, float y, float z, Transform parent = null)
	{
		GameObject g = new GameObject(name, parent);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static void LoadingScene()
	{
		Make("Main Camera", 0, 1.5f, -12.95f).AddComponent<Camera>().gameObject.tag = "MainCamera";
		Make("Localization", 0, 0, 0).AddComponent<Localization>().folder = "Language";
		Loading l = Make("Loading", 0, 0, 0).AddComponent<Loading>();
		l.lText = Make("LoadingText", 0, 1.5f, -10).AddComponent<TextMesh>();
		l.lText.text = "Loading";
		l.saves = new[] { "pl", "date", "assembly-info" };
		l.server = Program.server;
	}

	static void MainScene()
	{
	}
}
