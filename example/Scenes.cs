// The host's part: each level's objects, built in code (the game's scene files are not part of this
// project). Art is blank placeholders named after the fields that hold them.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	// The project's layers, and one builder a level name.
	public static void Setup()
	{
		LayerMask.names[8] = "wall";
		LayerMask.names[10] = "weapons";
		Register("menu", Menu);
		Register("end_scene", EndScene);
		for (int i = 1; i <= 3; i++)
		{
			int cemetery = i;
			Register("scene" + i, () => Level(cemetery));
		}
	}

	static void Register(string name, Action build)
	{
		Player.scenes[name] = () => { Console.WriteLine("level " + name); build(); };
	}

	// A new object, in the scene or under a parent (a prefab's part when the parent is one).
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	// Adds a script with blank art in every texture, style, clip and material field it leaves empty.
	public static T Add<T>(GameObject g) where T : Component
	{
		T c = g.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
		{
			if (f.GetValue(c) != null) continue;
			if (f.FieldType == typeof(Texture2D)) f.SetValue(c, new Texture2D(1, 1) { name = f.Name });
			if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle());
			if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = f.Name });
			if (f.FieldType == typeof(AnimationClip)) f.SetValue(c, new AnimationClip { name = f.Name });
			if (f.FieldType == typeof(Material)) f.SetValue(c, new Material { name = f.Name });
		}
		return c;
	}

	static void Menu()
	{
		GameObject defaulter = Obj("defaulter");
		Add<defaulter_s>(defaulter);
		Add<AudioSource>(defaulter);

		GameObject baseButtons = Player.Prefab("base_buttons");
		GameObject optionsSet = Player.Prefab("options_set");
		Add<base_buttons_s>(baseButtons);
		Add<new_game_s>(baseButtons);
		Add<continue_s>(baseButtons);
		Add<options_s>(baseButtons).options_buttons = optionsSet;
		Add<exit_s>(baseButtons);
		Add<options_back_s>(optionsSet);
		Add<options_close_s>(optionsSet).base_buttons = baseButtons;
		Add<music_slider_s>(Obj("music_slider", optionsSet));
		Add<sound_slider_s>(Obj("sound_slider", optionsSet));
		Add<mouse_slider_s>(Obj("mouse_slider", optionsSet));
		Add<resolution_slider_s>(Obj("resolution_slider", optionsSet));
		UnityEngine.Object.Instantiate(baseButtons);
	}

	static void EndScene()
	{
		GameObject close = Obj("close_game");
		Add<close_game_s>(close);
		Add<AudioSource>(close);
	}
}
