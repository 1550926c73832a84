// A stand-in for the Unity engine, not Unity's code: objects, game objects, components, behaviours
// and transforms, with Unity's names and the plain work the game's scripts ask of them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		static int counter;
		internal readonly int id = ++counter;
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Equals compares references only, so a destroyed object is not Equals(null) here, unlike
		/// Unity, whose Equals treats a destroyed object as equal to null the way == does.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if ((object)obj != null) Player.destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t)); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if ((object)obj != null) obj.Kill(); }
		/// <summary>
		/// Kill only marks the object destroyed and sends no OnDisable or OnDestroy message, unlike
		/// Unity, which sends OnDestroy to each script it destroys.
		/// </summary>
		internal virtual void Kill() { destroyed = true; }

		public static Object[] FindObjectsOfType(Type type)
		{
			return Player.objects.Where(g => g.InScene).SelectMany(g => new Object[] { g }.Concat(g.components)).Where(o => !o.destroyed && type.IsInstanceOfType(o)).ToArray();
		}

		public static Object Instantiate(Object original) { return Player.Copy(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Player.Copy(original, position, rotation); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool prefab;
		internal Transform trans;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			trans = new Transform();
			Attach(trans);
			Player.objects.Add(this);
		}

		internal void Attach(Component c) { c.go = this; components.Add(c); }

		// A prefab part: held under a root that Player.Prefab made.
		internal bool IsPrefab { get { return trans.Root().gameObject.prefab; } }
		internal bool InScene { get { return !destroyed && !IsPrefab; } }

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Only an exact name matches in this stub, unlike Unity, whose Find also accepts a
		/// slash-separated path of names.
		/// </summary>
		public static GameObject Find(string name) { return Player.objects.FirstOrDefault(g => g.InScene && g.name == name); }
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Player.objects.Where(g => g.InScene && g.tag == tag).ToArray(); }

		public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
		public Component[] GetComponentsInChildren(Type type) { return trans.Walk().SelectMany(t => t.gameObject.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			// While a level builder runs, Awake waits until the builder returns, unlike Unity,
			// which runs Awake from within AddComponent itself.
			if (c is MonoBehaviour) Player.Woken((MonoBehaviour)c);
			return c;
		}

		public void SendMessage(string name) { Player.Send(this, name, null); }
		public void SendMessage(string name, object value) { Player.Send(this, name, value); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		internal override void Kill()
		{
			foreach (Transform t in trans.Walk().ToList())
			{
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.components) c.destroyed = true;
			}
			if (trans.parentT != null) trans.parentT.children.Remove(trans);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.trans; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public Component GetComponent(string type) { return go.GetComponent(type); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }
		public void SendMessage(string name) { go.SendMessage(name); }
		public void SendMessage(string name, object value) { go.SendMessage(name, value); }

		public Renderer renderer { get { return go.renderer; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Light light { get { return go.light; } }
		public Camera camera { get { return go.camera; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }

		internal override void Kill() { destroyed = true; go.components.Remove(this); }
		// Copies what Unity would serialize into a copy made by Instantiate.
		internal virtual void CopyTo(Component copy, Func<object, object> map) { }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field, so turning it off or on sends no OnDisable or OnEnable message, unlike
		/// Unity's enabled property.
		/// </summary>
		public bool enabled = true;
		internal override void CopyTo(Component copy, Func<object, object> map) { ((Behaviour)copy).enabled = enabled; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void Invoke(string methodName, float time) { Player.invokes.Add(new KeyValuePair<MonoBehaviour, KeyValuePair<string, double>>(this, new KeyValuePair<string, double>(methodName, Time.now + time))); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }

	public sealed class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		Quaternion localRot = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }

		internal Transform Root() { Transform t = this; while (t.parentT != null) t = t.parentT; return t; }
		internal IEnumerable<Transform> Walk()
		{
			yield return this;
			foreach (Transform c in children.ToList())
				foreach (Transform t in c.Walk()) yield return t;
		}

		internal Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : Divide(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), parentT.lossyScale); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = pos;
				rotation = rot;
				localScale = parentT == null ? scale : Divide(scale, parentT.lossyScale);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Translate(Vector3 v) { position = position + rotation * v; }
		public void Rotate(float x, float y, float z) { localRot = localRot * Quaternion.Euler(x, y, z); }
		public void DetachChildren() { foreach (Transform c in children.ToList()) c.parent = null; }

		internal override void CopyTo(Component copy, Func<object, object> map)
		{
			Transform t = (Transform)copy;
			t.localPosition = localPosition; t.localRot = localRot; t.localScale = localScale;
		}
	}
}
