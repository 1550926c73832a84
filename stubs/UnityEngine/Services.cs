// A stand-in for the Unity engine, not Unity's code: time, input, screen, application, prefs,
// logging, the immediate-mode GUI (recorded as text lines) and box raycasts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		public static float timeScale = 1;
		/// <summary>
		/// The stub's player loop never reads this and always steps physics every 0.02 s, while in
		/// Unity setting it changes the fixed step.
		/// </summary>
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get { return 0.02f * timeScale; } }
	}

	public enum KeyCode { None, LeftControl }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static List<Touch> touches = new List<Touch>();

		static string Name(KeyCode key) { return key == KeyCode.LeftControl ? "left ctrl" : key.ToString().ToLowerInvariant(); }
		static void Set(string name, bool hold)
		{
			if (hold && held.Add(name)) down.Add(name);
			if (!hold && held.Remove(name)) up.Add(name);
		}

		public static void SetKey(string name, bool hold) { Set(name, hold); }
		public static void SetMouseButton(int button, bool hold) { Set("mouse " + button, hold); }
		public static void SetAxis(string name, float value) { axes[name] = value; }

		/// <summary>
		/// An unknown key name gives false here, unlike Unity, which throws an ArgumentException.
		/// </summary>
		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
		public static bool GetMouseButton(int button) { return held.Contains("mouse " + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("mouse " + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains("mouse " + button); }
		/// <summary>
		/// An axis that was never set gives 0 here, unlike Unity, which throws an ArgumentException
		/// for an axis that is not set up in the input settings.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static bool lockCursor;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Application
	{
		/// <summary>
		/// Always WindowsEditor in this stub, whatever machine runs the code, while Unity reports
		/// the platform it is running on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
		/// <summary>
		/// Nothing reads this here, since frames run only when the host calls Player.Frame, unlike
		/// Unity, which paces its frames to it.
		/// </summary>
		public static int targetFrameRate = -1;
		public static string loadedLevelName = "";
		public static void LoadLevel(string name) { Player.pendingLevel = name; }
		public static void Quit() { Player.quit = true; }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		// The file the prefs are read from and written to; null keeps them in memory.
		public static string path
		{
			get { return file; }
			set
			{
				file = value;
				values.Clear();
				if (file != null && File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
			}
		}

		static void Save() { if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value)); }
		public static string GetString(string key) { string v; return values.TryGetValue(key, out v) ? v : ""; }
		public static void SetString(string key, string value) { values[key] = value; Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }
	}

	public static class Debug
	{
		public static List<string> errors = new List<string>();
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { errors.Add(message + ""); Console.Error.WriteLine(message); }
		/// <summary>
		/// Draws nothing, while Unity draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class GUI
	{
		public static List<string> drawn = new List<string>();
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;

		static string Place(Rect r)
		{
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.x, r.y, 0)), b = matrix.MultiplyPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
			Vector3 c = matrix.MultiplyPoint(new Vector3(r.x + r.width, r.y, 0)), d = matrix.MultiplyPoint(new Vector3(r.x, r.y + r.height, 0));
			float x0 = Math.Min(Math.Min(a.x, b.x), Math.Min(c.x, d.x)), x1 = Math.Max(Math.Max(a.x, b.x), Math.Max(c.x, d.x));
			float y0 = Math.Min(Math.Min(a.y, b.y), Math.Min(c.y, d.y)), y1 = Math.Max(Math.Max(a.y, b.y), Math.Max(c.y, d.y));
			return (int)Math.Round(x0) + " " + (int)Math.Round(y0) + " " + (int)Math.Round(x1 - x0) + " " + (int)Math.Round(y1 - y0);
		}

		public static void Label(Rect position, string text, GUIStyle style) { drawn.Add("label \"" + (text ?? "").Replace("\n", "\\n") + "\" " + Place(position)); }
		public static void Label(Rect position, string text) { Label(position, text, null); }
		public static void DrawTexture(Rect position, Texture2D image)
		{
			drawn.Add("texture " + (image == null ? "null" : image.name) + " " + Place(position) + " a=" + color.a.ToString("0.00", CultureInfo.InvariantCulture));
		}
	}

	public static class GUIUtility
	{
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot)
		{
			GUI.matrix = Matrix4x4.Make(scale.x, 0, 0, scale.y, pivot.x - scale.x * pivot.x, pivot.y - scale.y * pivot.y) * GUI.matrix;
		}
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			float c = Mathf.Cos(angle * Mathf.Deg2Rad), s = Mathf.Sin(angle * Mathf.Deg2Rad);
			GUI.matrix = Matrix4x4.Make(c, -s, s, c, pivot.x - c * pivot.x + s * pivot.y, pivot.y - s * pivot.x - c * pivot.y) * GUI.matrix;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public struct LayerMask
	{
		// Layer names: the built-in ones and those the host sets (the project's layer settings).
		public static string[] names = Builtin();
		internal static string[] Builtin()
		{
			string[] n = new string[32];
			n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water";
			return n;
		}
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
	}

	public static class Physics
	{
		internal static HashSet<Tuple<Collider, Collider>> ignored = new HashSet<Tuple<Collider, Collider>>();

		public static void IgnoreCollision(Collider a, Collider b) { ignored.Add(Tuple.Create(a, b)); ignored.Add(Tuple.Create(b, a)); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(origin, direction, out hit, distance, ~(1 << 2)); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = float.MaxValue;
			foreach (BoxCollider box in Player.Colliders())
			{
				if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
				Vector3 o, d, half;
				box.Local(origin, dir, out o, out d, out half);
				if (Math.Abs(o.x) <= half.x + 1e-5f && Math.Abs(o.y) <= half.y + 1e-5f && Math.Abs(o.z) <= half.z + 1e-5f) continue;
				float enter = float.MinValue, exit = float.MaxValue;
				int axis = -1; float sign = 0;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float oi = o[i], di = d[i], hi = half[i];
					if (Math.Abs(di) < 1e-9f) { if (Math.Abs(oi) > hi) miss = true; continue; }
					float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
					float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
					if (near > enter) { enter = near; axis = i; sign = di > 0 ? -1 : 1; }
					exit = Math.Min(exit, far);
				}
				if (miss || enter > exit || enter < 0 || enter > distance || enter >= best) continue;
				best = enter;
				Vector3 n = Vector3.zero;
				n[axis] = sign;
				hit = new RaycastHit { point = origin + dir * enter, normal = box.transform.rotation * n, distance = enter, collider = box };
			}
			return hit.collider != null;
		}
	}
}

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static float parseFloat(string s) { return float.Parse(s); }
	}
}
