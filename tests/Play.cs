// Test helpers: a fresh engine with the example's levels, frames, and the mouse on a script's rect.
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static void Fresh()
	{
		Player.Reset();
		Scenes.Setup();
	}

	public static void Load(string level)
	{
		Fresh();
		Player.LoadLevel(level);
	}

	// A game level as the menu leaves it: the default settings saved.
	public static gg_s Level(int cemetery)
	{
		Fresh();
		PlayerPrefs.SetString("music", "1");
		PlayerPrefs.SetString("sound", "0.7");
		PlayerPrefs.SetString("mouse", "0.5");
		Player.LoadLevel("scene" + cemetery);
		return Script<gg_s>("gg");
	}

	public static int Count(string name)
	{
		int n = 0;
		foreach (GameObject g in Object.FindObjectsOfType(typeof(GameObject))) if (g.name == name) n++;
		return n;
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Player.Frame();
	}

	// Puts the mouse on the middle of a GUI rect (y down from the top), as a user would.
	public static void MouseOn(float x, float y, float width, float height)
	{
		Input.mousePosition = new Vector3(x + width / 2, Screen.height - (y + height / 2), 0);
	}

	public static void Click()
	{
		Input.SetMouseButton(0, true);
		Player.Frame();
		Input.SetMouseButton(0, false);
		Player.Frame();
	}

	public static void Tap(string key)
	{
		Input.SetKey(key, true);
		Player.Frame();
		Input.SetKey(key, false);
	}

	public static T Script<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}
}
