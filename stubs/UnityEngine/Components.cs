// A stand-in for the Unity engine, not Unity's code: the engine's components and assets, kept as
// plain data (no renderer, no sound output, no physics solver).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string name, Color value) { if (name == "_Color") color = value; else colors[name] = value; }
		internal Material Clone() { Material m = (Material)MemberwiseClone(); m.colors = new Dictionary<string, Color>(colors); return m; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared = new Material();
		bool own;
		// As in Unity, reading material gives this renderer its own copy of the shared one.
		public Material material
		{
			get { if (!own) { shared = shared.Clone(); own = true; } return shared; }
			set { shared = value; own = false; }
		}
		internal override void CopyTo(Component copy, Func<object, object> map)
		{
			Renderer r = (Renderer)copy;
			r.enabled = enabled; r.shared = shared; r.own = false;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		internal override void CopyTo(Component copy, Func<object, object> map) { ((Rigidbody)copy).velocity = velocity; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// The ray in the box's own space (scale taken out), and the box's half size there.
		internal void Local(Vector3 origin, Vector3 dir, out Vector3 o, out Vector3 d, out Vector3 half)
		{
			Vector3 s = transform.lossyScale;
			s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 c = transform.position + transform.rotation * Vector3.Scale(s, center);
			Vector3 so = inv * (origin - c), sd = inv * dir;
			o = new Vector3(so.x / s.x, so.y / s.y, so.z / s.z);
			d = new Vector3(sd.x / s.x, sd.y / s.y, sd.z / s.z);
			half = size / 2;
		}

		// The box's world bounds: the smallest axis-aligned box around its eight corners.
		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = center + Vector3.Scale(size / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				Vector3 p = transform.TransformPoint(corner);
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
		}
		internal override void CopyTo(Component copy, Func<object, object> map)
		{
			BoxCollider b = (BoxCollider)copy;
			b.enabled = enabled; b.center = center; b.size = size;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float half = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * l.z;
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3(0.5f + l.x / (half * aspect) / 2, 0.5f + l.y / half / 2, l.z);
		}
		internal override void CopyTo(Component copy, Func<object, object> map) { base.CopyTo(copy, map); ((Camera)copy).fieldOfView = fieldOfView; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public float range = 10;
		internal override void CopyTo(Component copy, Func<object, object> map)
		{
			base.CopyTo(copy, map);
			((Light)copy).intensity = intensity; ((Light)copy).range = range;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float vol = 1;
		public float volume { get { return vol; } set { vol = Mathf.Clamp(value, 0, 1); } }
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Playing only sets the flag, and nothing clears it, so isPlaying stays true here; in
		/// Unity it turns false once the clip ends or the source stops.
		/// </summary>
		public void Play() { isPlaying = true; }
		internal override void CopyTo(Component copy, Func<object, object> map)
		{
			base.CopyTo(copy, map);
			((AudioSource)copy).clip = clip; ((AudioSource)copy).vol = vol;
		}
	}

	public enum WrapMode { Once = 1, Loop = 2 }

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode = WrapMode.Once;
	}

	public class AnimationState
	{
		public string name;
		public float time;
		public float speed = 1;
		internal AnimationClip clip;
		internal bool playing;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		AnimationClip defaultClip;
		internal Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationClip clip
		{
			get { return defaultClip; }
			set { defaultClip = value; if (value != null && !states.ContainsKey(value.name)) AddClip(value, value.name); }
		}

		public void AddClip(AnimationClip clip, string name) { states[name] = new AnimationState { name = name, clip = clip }; }
		public AnimationState this[string name] { get { AnimationState s; states.TryGetValue(name, out s); return s; } }
		public void Play() { if (defaultClip != null) CrossFade(defaultClip.name); }
		/// <summary>
		/// Switches at once: every other state stops and rewinds, and the named one starts. Unity's
		/// CrossFade instead blends over a fade length, 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string name)
		{
			foreach (AnimationState s in states.Values) if (s.name != name) { s.playing = false; s.time = 0; }
			if (states.ContainsKey(name)) states[name].playing = true;
		}
		public void Rewind(string name) { if (states.ContainsKey(name)) states[name].time = 0; }
		public bool IsPlaying(string name) { return states.ContainsKey(name) && states[name].playing; }

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.Values)
				if (s.playing)
				{
					s.time += dt * s.speed;
					if (s.time > s.length && s.clip.wrapMode != WrapMode.Loop) { s.playing = false; s.time = 0; }
				}
		}

		internal override void CopyTo(Component copy, Func<object, object> map)
		{
			base.CopyTo(copy, map);
			Animation a = (Animation)copy;
			a.defaultClip = defaultClip;
			foreach (AnimationState s in states.Values) a.states[s.name] = new AnimationState { name = s.name, clip = s.clip, speed = s.speed };
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		internal override void CopyTo(Component copy, Func<object, object> map) { ((ParticleEmitter)copy).emit = emit; }
	}

	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv2 = new Vector2[0];
		public HideFlags hideFlags;
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class GUIStyle { }
}
