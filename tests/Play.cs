// Test helpers: a fresh engine with the example's levels, frames, and the mouse on a script's rect.
using UnityEngine;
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
