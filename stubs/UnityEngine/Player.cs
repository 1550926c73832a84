// A stand-in for the Unity engine, not Unity's code: the player loop. The host registers its level
// builders and prefabs here and runs frames; the scripts get their messages from it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static bool quit;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		internal static List<KeyValuePair<MonoBehaviour, KeyValuePair<string, double>>> invokes = new List<KeyValuePair<MonoBehaviour, KeyValuePair<string, double>>>();
		internal static string pendingLevel;
		static int fixedSteps;
		static List<MonoBehaviour> waiting;
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static Dictionary<Tuple<Type, string>, MethodInfo[]> methods = new Dictionary<Tuple<Type, string>, MethodInfo[]>();

		// A GameObject that is not in the scene: a prefab asset.
		public static GameObject Prefab(string name)
		{
			GameObject g = new GameObject(name);
			g.prefab = true;
			return g;
		}

		public static void Reset()
		{
			scenes.Clear(); objects.Clear(); behaviours.Clear(); destroys.Clear(); invokes.Clear(); touching.Clear();
			pendingLevel = null; quit = false; fixedSteps = 0; waiting = null;
			Time.now = 0; Time.timeScale = 1;
			Input.held.Clear(); Input.down.Clear(); Input.up.Clear(); Input.axes.Clear(); Input.touches.Clear(); Input.mousePosition = Vector3.zero;
			Screen.width = 1280; Screen.height = 720; Screen.lockCursor = false;
			PlayerPrefs.path = null;
			GUI.drawn.Clear(); GUI.color = Color.white; GUI.matrix = Matrix4x4.identity; GUI.depth = 0;
			Debug.errors.Clear(); Physics.ignored.Clear();
			Application.loadedLevelName = "";
			// A fixed seed makes every run draw the same numbers, unlike Unity, which seeds its
			// generator differently on each run.
			Random.source = new System.Random(1);
		}

		public static void LoadLevel(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the level list"); return; }
			foreach (GameObject g in objects.ToList()) if (g.InScene && g.transform.parent == null) g.Kill();
			waiting = new List<MonoBehaviour>();
			try { build(); }
			finally
			{
				List<MonoBehaviour> built = waiting;
				waiting = null;
				foreach (MonoBehaviour b in built) Wake(b);
			}
			Application.loadedLevelName = name;
		}

		public static void Frame()
		{
			foreach (MonoBehaviour b in Live()) if (!b.started && b.enabled && !b.destroyed) { b.started = true; Call(b, "Start", null); }
			// Each frame moves time on by exactly 0.02 s scaled by timeScale, where Unity measures
			// the real time each frame took.
			Time.now += 0.02 * Time.timeScale;
			while ((fixedSteps + 1) * 0.02 <= Time.now + 1e-6)
			{
				fixedSteps++;
				Each("FixedUpdate");
				PhysicsStep();
			}
			// No LateUpdate is sent after Update, unlike Unity.
			Each("Update");
			foreach (var i in invokes.Where(i => i.Value.Value <= Time.now + 1e-6).ToList())
			{
				invokes.Remove(i);
				if (!i.Key.destroyed) Call(i.Key, i.Value.Key, null);
			}
			foreach (GameObject g in objects.ToList())
				if (g.InScene) foreach (Animation a in g.components.OfType<Animation>().ToList()) if (a.enabled) a.Advance(Time.deltaTime);
			GUI.drawn.Clear();
			// OnGUI is called once per frame here, while Unity calls it several times per frame,
			// once for layout and once for each event.
			foreach (MonoBehaviour b in Live())
				if (b.started && b.enabled && !b.destroyed) { GUI.color = Color.white; GUI.matrix = Matrix4x4.identity; Call(b, "OnGUI", null); }
			foreach (var d in destroys.Where(d => d.Value <= Time.now + 1e-6).ToList()) { destroys.Remove(d); d.Key.Kill(); }
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadLevel(level); }
			Input.down.Clear(); Input.up.Clear();
			// A touch is Began for one frame, then Stationary; an Ended touch is gone.
			Input.touches.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < Input.touches.Count; i++)
				if (Input.touches[i].phase == TouchPhase.Began) Input.touches[i] = new Touch { position = Input.touches[i].position, phase = TouchPhase.Stationary };
		}

		static List<MonoBehaviour> Live() { return behaviours.Where(b => !b.destroyed && b.go.InScene).ToList(); }

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Live()) if (b.started && b.enabled && !b.destroyed) Call(b, message, null);
		}

		internal static IEnumerable<BoxCollider> Colliders()
		{
			foreach (GameObject g in objects.ToList())
				if (g.InScene) foreach (Component c in g.components) if (c is BoxCollider && !c.destroyed && ((BoxCollider)c).enabled) yield return (BoxCollider)c;
		}

		static void PhysicsStep()
		{
			List<BoxCollider> boxes = Colliders().ToList();
			// Static boxes: on scene objects with no Rigidbody, taken before the moves.
			List<BoxCollider> statics = boxes.Where(b => b.GetComponent<Rigidbody>() == null).ToList();
			var smins = new Vector3[statics.Count];
			var smaxs = new Vector3[statics.Count];
			for (int i = 0; i < statics.Count; i++) statics[i].Bounds(out smins[i], out smaxs[i]);
			var contacts = new List<Tuple<Collider, Collider>>();
			foreach (GameObject g in objects.ToList())
				if (g.InScene) foreach (Rigidbody r in g.components.OfType<Rigidbody>()) Move(r, statics, smins, smaxs, contacts);
			// Each box's world bounds, taken once after the move.
			var mins = new Vector3[boxes.Count];
			var maxs = new Vector3[boxes.Count];
			for (int i = 0; i < boxes.Count; i++) boxes[i].Bounds(out mins[i], out maxs[i]);
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < boxes.Count; i++)
			{
				BoxCollider a = boxes[i];
				if (a.destroyed || a.GetComponent<Rigidbody>() == null) continue;
				Vector3 amin = mins[i], amax = maxs[i];
				for (int j = 0; j < boxes.Count; j++)
				{
					BoxCollider b = boxes[j];
					if (b.destroyed || a.go == b.go || Physics.ignored.Contains(Tuple.Create((Collider)a, (Collider)b))) continue;
					if (Overlap(amin, amax, mins[j], maxs[j], 0)) contacts.Add(Tuple.Create((Collider)a, (Collider)b));
				}
			}
			// Boxes that overlap, or whose move a static box cut back, and did neither the step before.
			foreach (var c in contacts)
			{
				var pair = c.Item1.id < c.Item2.id ? c : Tuple.Create(c.Item2, c.Item1);
				if (!now.Add(pair) || touching.Contains(pair)) continue;
				Hit(c.Item1, c.Item2);
				Hit(c.Item2, c.Item1);
			}
			touching = now;
		}

		static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, float margin)
		{
			return amin.x < bmax.x - margin && bmin.x < amax.x - margin && amin.y < bmax.y - margin && bmin.y < amax.y - margin
				&& amin.z < bmax.z - margin && bmin.z < amax.z - margin;
		}

		static int Least(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
		{
			int least = 0;
			for (int axis = 1; axis < 3; axis++)
				if (Math.Min(amax[axis], bmax[axis]) - Math.Max(amin[axis], bmin[axis]) < Math.Min(amax[least], bmax[least]) - Math.Max(amin[least], bmin[least])) least = axis;
			return least;
		}

		// A rigidbody's move, one axis at a time: a static box that it newly enters cuts the move back
		// to its face, one that it is already inside holds it from going deeper, and either stops that
		// component; on top of a static box it loses 0.12 of horizontal speed.
		static void Move(Rigidbody r, List<BoxCollider> statics, Vector3[] smins, Vector3[] smaxs, List<Tuple<Collider, Collider>> cut)
		{
			Transform t = r.transform;
			BoxCollider box = r.go.components.OfType<BoxCollider>().FirstOrDefault(b => b.enabled && !b.destroyed);
			if (box == null) { t.position = t.position + r.velocity * 0.02f; return; }
			Vector3 v = r.velocity, amin, amax;
			box.Bounds(out amin, out amax);
			var free = Enumerable.Range(0, statics.Count).Where(i => statics[i].go != r.go && !statics[i].destroyed
				&& !Physics.ignored.Contains(Tuple.Create((Collider)box, (Collider)statics[i]))).ToList();
			for (int axis = 0; axis < 3; axis++)
			{
				float d = v[axis] * 0.02f;
				if (d == 0) continue;
				Vector3 step = Vector3.zero;
				step[axis] = d;
				BoxCollider by = null;
				foreach (int i in free)
				{
					if (Overlap(amin, amax, smins[i], smaxs[i], 1e-4f))
					{
						// Already inside: no deeper along the axis where the two overlap least.
						if (Least(amin, amax, smins[i], smaxs[i]) == axis && d > 0 == amin[axis] + amax[axis] < smins[i][axis] + smaxs[i][axis])
						{ step[axis] = 0; by = statics[i]; }
						continue;
					}
					if (!Overlap(amin + step, amax + step, smins[i], smaxs[i], 1e-4f)) continue;
					float face = d > 0 ? smins[i][axis] - amax[axis] : smaxs[i][axis] - amin[axis];
					if (Math.Abs(face) < Math.Abs(step[axis])) { step[axis] = face; by = statics[i]; }
				}
				// A move only shifts the box: its bounds move with it.
				t.position = t.position + step;
				amin += step;
				amax += step;
				if (by == null) continue;
				v[axis] = 0;
				cut.Add(Tuple.Create((Collider)box, (Collider)by));
			}
			float speed = (float)Math.Sqrt(v.x * v.x + v.z * v.z);
			if (speed > 0 && free.Any(i => Math.Abs(amin.y - smaxs[i].y) <= 0.01f
				&& amin.x < smaxs[i].x && smins[i].x < amax.x && amin.z < smaxs[i].z && smins[i].z < amax.z))
			{
				float scale = Math.Max(0, speed - 0.12f) / speed;
				v = new Vector3(v.x * scale, v.y, v.z * scale);
			}
			r.velocity = v;
		}

		/// <summary>
		/// Only OnCollisionEnter is ever sent, while Unity also sends OnCollisionStay and
		/// OnCollisionExit.
		/// </summary>
		static void Hit(Collider self, Collider other)
		{
			if (self.destroyed || other.destroyed) return;
			Collision c = new Collision { gameObject = other.go };
			// Disabled scripts are skipped here, unlike Unity, which also delivers collision
			// messages to disabled MonoBehaviours.
			foreach (MonoBehaviour b in self.go.components.OfType<MonoBehaviour>().ToList())
				if (b.enabled && !b.destroyed) Call(b, "OnCollisionEnter", c);
		}

		// A new script: Awake then Main, at once, or after the level builder that made it.
		internal static void Woken(MonoBehaviour b)
		{
			behaviours.Add(b);
			if (!b.go.InScene) return;
			if (waiting != null) waiting.Add(b);
			else Wake(b);
		}

		static void Wake(MonoBehaviour b)
		{
			if (b.destroyed) return;
			Call(b, "Awake", null);
			Call(b, "Main", null);
		}

		static MethodInfo[] Find(Type type, string name)
		{
			var key = Tuple.Create(type, name);
			MethodInfo[] found;
			if (!methods.TryGetValue(key, out found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(l => l.GetBaseDefinition() == m.GetBaseDefinition())));
				methods[key] = found = list.ToArray();
			}
			return found;
		}

		// Calls a message on one script; true when it has one. An exception is logged and the frame goes on.
		static bool Call(MonoBehaviour b, string name, object value)
		{
			MethodInfo[] found = Find(b.GetType(), name);
			if (found.Length == 0) return false;
			MethodInfo m = found.FirstOrDefault(f => f.GetParameters().Length == (value == null ? 0 : 1)) ?? found[0];
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { value == null ? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null)
				: value is IConvertible && ps[0].ParameterType.IsPrimitive ? Convert.ChangeType(value, ps[0].ParameterType) : value };
			try { m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogError(b.GetType().Name + "." + name + ": " + e.InnerException); }
			return true;
		}

		internal static void Send(GameObject g, string name, object value)
		{
			bool any = false;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				if (!b.destroyed) any |= Call(b, name, value);
			if (!any) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject root = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyTree(root, null, map, pairs);
			copy.name = root.name + "(Clone)";
			Func<object, object> remap = null;
			remap = v =>
			{
				object m;
				// Only objects copied in this call are swapped, and arrays are cloned; a List or
				// other non-Unity object held in a field stays shared with the original, whereas
				// Unity's serialization gives the copy its own instance of a serializable class or
				// list.
				if (v != null && !(v is ValueType) && map.TryGetValue(v, out m)) return m;
				Array a = v as Array;
				if (a == null) return v;
				Array c = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < c.Length; i++) c.SetValue(remap(c.GetValue(i)), i);
				return c;
			};
			foreach (var p in pairs)
			{
				p.Key.CopyTo(p.Value, remap);
				for (Type t = p.Key.GetType(); t.Assembly != typeof(Player).Assembly; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if ((f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), true)) f.SetValue(p.Value, remap(f.GetValue(p.Key)));
			}
			copy.transform.position = position ?? root.transform.position;
			copy.transform.rotation = rotation ?? root.transform.rotation;
			copy.transform.localScale = root.transform.localScale;
			foreach (var p in pairs) if (p.Value is MonoBehaviour) Woken((MonoBehaviour)p.Value);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject g, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject c = new GameObject(g.name) { tag = g.tag, layer = g.layer };
			map[g] = c;
			map[g.transform] = c.transform;
			g.transform.CopyTo(c.transform, null);
			if (parent != null) { c.transform.parentT = parent; parent.children.Add(c.transform); }
			foreach (Component k in g.components.ToList())
			{
				if (k is Transform || k.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(k.GetType());
				c.Attach(n);
				map[k] = n;
				pairs.Add(new KeyValuePair<Component, Component>(k, n));
			}
			foreach (Transform t in g.transform.children.ToList()) CopyTree(t.gameObject, c.transform, map, pairs);
			return c;
		}
	}
}
