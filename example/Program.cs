// The host's part: loads a level, reads the user's input as commands, runs frames and prints what
// the screen shows (see README.md for the commands).
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	public static void Main(string[] args)
	{
		// Setup registers the level builders, so it must run before LoadLevel. The prefs path is
		// also set before any level loads.
		Scenes.Setup();
		PlayerPrefs.path = Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt");
		Player.LoadLevel(args.Length > 0 ? args[0] : "menu");
		string line;
		// Reading stops on the quit flag, at the end of input, or on a "quit" line, which returns
		// at once without printing.
		while (!Player.quit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") return;
			// Blank lines are ignored. Words are split on runs of spaces, and a command that Run
			// rejects is echoed back after "? ".
			if (line.Trim() != "" && !Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries))) Console.WriteLine("? " + line);
		}
		if (Player.quit) Console.WriteLine("quit");
	}

	/// <summary>
	/// Runs one command, with w[0] as its name. It returns false for an unknown name or wrong
	/// arguments, and Main reports the failure.
	/// </summary>
	static bool Run(string[] w)
	{
		float a, b;
		int n;
		string rest = string.Join(" ", w.Skip(1));
		switch (w[0])
		{
			case "frames":
				if (w.Length != 2 || !int.TryParse(w[1], out n) || n < 0) return false;
				// Stops early if a frame sets the quit flag.
				for (int i = 0; i < n && !Player.quit; i++) Player.Frame();
				return true;
			case "key": case "release":
				if (w.Length < 2) return false;
				// The key name is every word after the command, so names that contain spaces
				// survive the split.
				Input.SetKey(rest, w[0] == "key");
				return true;
			case "tap":
				if (w.Length < 2) return false;
				Input.SetKey(rest, true); Player.Frame(); Input.SetKey(rest, false);
				return true;
			case "mouse":
				if (w.Length != 3 || !float.TryParse(w[1], out a) || !float.TryParse(w[2], out b)) return false;
				Input.mousePosition = new Vector3(a, b, 0);
				return true;
			case "button":
				if (w.Length != 3 || !int.TryParse(w[1], out n) || (w[2] != "down" && w[2] != "up")) return false;
				Input.SetMouseButton(n, w[2] == "down");
				return true;
			case "click":
				if (w.Length != 1) return false;
				Input.SetMouseButton(0, true); Player.Frame();
				// The button is down for one frame and up for the next, unless the first frame
				// quits.
				if (!Player.quit) { Input.SetMouseButton(0, false); Player.Frame(); }
				return true;
			case "axis":
				if (w.Length < 3 || !float.TryParse(w[w.Length - 1], out a)) return false;
				// The last word is the value, and the words between form the axis name; for
				// example, "axis Mouse X 0.5" sets "Mouse X" to 0.5.
				Input.SetAxis(string.Join(" ", w.Skip(1).Take(w.Length - 2)), a);
				return true;
			case "touch":
				TouchPhase phase;
				// The given touch replaces any touches before it, and its phase is parsed by name
				// from TouchPhase.
				if (w.Length == 2 && w[1] == "none") { Input.touches.Clear(); return true; }
				if (w.Length != 4 || !float.TryParse(w[1], out a) || !float.TryParse(w[2], out b) || !Enum.TryParse(w[3], out phase)) return false;
				Input.touches.Clear();
				Input.touches.Add(new Touch { position = new Vector2(a, b), phase = phase });
				return true;
			case "gui":
				foreach (string l in GUI.drawn) Console.WriteLine(l);
				return true;
			case "scene":
				Console.WriteLine("level " + Application.loadedLevelName);
				foreach (GameObject g in Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.transform.parent == null)) Print(g.transform, "");
				return true;
			case "inspect":
				GameObject found = GameObject.Find(rest);
				if (w.Length < 2 || found == null) return false;
				foreach (MonoBehaviour s in found.GetComponents(typeof(MonoBehaviour)))
				{
					Console.WriteLine(s.GetType().Name);
					// Lists public instance fields declared outside the engine's own assembly and
					// not marked HideInInspector, so each script shows its own fields but not
					// those it inherits from engine classes.
					foreach (FieldInfo f in s.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.DeclaringType.Assembly != typeof(Object).Assembly && !f.IsDefined(typeof(HideInInspector), false)))
						Console.WriteLine("  " + f.Name + " = " + Show(f.GetValue(s)));
				}
				return true;
			case "prefs":
				if (File.Exists(PlayerPrefs.path)) foreach (string l in File.ReadAllLines(PlayerPrefs.path)) Console.WriteLine(l);
				return true;
		}
		return false;
	}

	static void Print(Transform t, string indent)
	{
		// Each child is printed two spaces deeper than its parent, with its world position.
		Console.WriteLine(indent + t.name + " " + t.position);
		for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), indent + "  ");
	}

	static string Show(object v)
	{
		if (v is Object) return v as Object == null ? "None" : ((Object)v).name;
		// Strings are tested before IEnumerable because a string is also a sequence and would
		// otherwise print as a list of characters. Collections are shown item by item through Show
		// itself.
		if (v is string) return "\"" + v + "\"";
		if (v is IEnumerable) return "[" + string.Join(", ", ((IEnumerable)v).Cast<object>().Select(Show)) + "]";
		// Other value types use their ToString, and other reference types show only their type
		// name.
		return v == null ? "None" : v is ValueType ? v.ToString() : v.GetType().Name;
	}
}
