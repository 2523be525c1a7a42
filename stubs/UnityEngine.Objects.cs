// Stand-in for the Unity engine's objects (UnityEngine): Object, GameObject, components, Transform,
// MonoBehaviour, Camera, audio placeholders and the script attributes. No rendering, no sound.
// The frame loop and the lifecycle calls live in Engine.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model. A GameObject registers itself with Engine, owns a component
	/// list with its Transform first, and passes each attached MonoBehaviour to Engine for its
	/// lifecycle calls. Destroyed objects compare equal to null. Transforms chain to their parents
	/// for world position and scale.
	/// </summary>
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name {
			get { return _name; }
			set { _name = value; }
		}

		internal static bool Alive (Object o) { return (object)o != null && !o.destroyed; }

		// A destroyed object compares equal to null and converts to false, as in Unity.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = !Alive (a), bNull = !Alive (b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return Alive (o); }

		public override bool Equals (object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode () { return base.GetHashCode (); }

		/// <summary>Clones a GameObject (or a component's GameObject) with its children and components.</summary>
		public static Object Instantiate (Object original) { return Engine.Clone (original); }

		/// <summary>Removes a GameObject (with its children) or one component at the end of the frame.</summary>
		public static void Destroy (Object obj)
		{
			if (Alive (obj))
				Engine.pendingDestroy.Add (obj);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelf = true;
		readonly Transform _transform;

		public GameObject (string name)
		{
			this.name = name;
			Engine.objects.Add (this);
			_transform = new Transform ();
			Attach (_transform);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }

		internal bool activeInHierarchy {
			get { return activeSelf && ((object)_transform.parentT == null || _transform.parentT.gameObject.activeInHierarchy); }
		}

		/// <summary>Unity 4's active: this object's own flag. Switching it runs OnEnable / OnDisable below it.</summary>
		public bool active {
			get { return activeSelf; }
			set {
				if (activeSelf == value)
					return;
				if (!value)
					Engine.Disable (this);
				activeSelf = value;
				if (value)
					Engine.Enable (this);
			}
		}

		public Component GetComponent (Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType (c) && !c.destroyed)
					return c;
			return null;
		}

		public Component AddComponent (Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes (typeof(RequireComponent), true))
				if (GetComponent (r.m_Type0) == null)
					AddComponent (r.m_Type0);
			Component c = (Component)Activator.CreateInstance (type, true);
			Attach (c);
			return c;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		internal void Attach (Component c)
		{
			c.owner = this;
			components.Add (c);
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b != null)
				Engine.Created (b);
		}

		/// <summary>The first active object so named, or null.</summary>
		public static GameObject Find (string name)
		{
			foreach (GameObject g in Engine.objects)
				if (g.name == name && g.activeInHierarchy)
					return g;
			return null;
		}

		public void SendMessage (string methodName) { Engine.Send (this, methodName, null, false); }
		public void SendMessage (string methodName, object value) { Engine.Send (this, methodName, value, true); }
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Camera camera { get { return owner.GetComponent (typeof(Camera)) as Camera; } }

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public Component GetComponent (Type type) { return owner.GetComponent (type); }
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enabledNow, started;
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform> ();

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion localRotation = new Quaternion (0, 0, 0, 1);

		/// <summary>Setting it keeps the local values; the child goes last among the new parent's children.</summary>
		public Transform parent {
			get { return parentT; }
			// Unlike Unity, whose parent setter keeps the world position by default, this stub
			// keeps the local values, so the world position moves with the new parent.
			set {
				if ((object)parentT != null)
					parentT.children.Remove (this);
				parentT = value;
				if ((object)value != null)
					value.children.Add (this);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }

		/// <summary>The direct child so named, or null.</summary>
		public Transform FindChild (string name)
		{
			// Unity's FindChild also accepts a slash-separated path to a deeper child; this stub
			// matches only a direct child's name.
			foreach (Transform t in children)
				if (t.name == name && !t.destroyed)
					return t;
			return null;
		}

		Vector3 lossyScale {
			get {
				if ((object)parentT == null)
					return localScale;
				Vector3 s = parentT.lossyScale;
				return new Vector3 (s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}

		/// <summary>World position through the parents' positions and scales (rotations left out).</summary>
		public Vector3 position {
			get {
				if ((object)parentT == null)
					return localPosition;
				Vector3 p = parentT.position, s = parentT.lossyScale;
				return new Vector3 (p.x + s.x * localPosition.x, p.y + s.y * localPosition.y, p.z + s.z * localPosition.z);
			}
			set {
				if ((object)parentT == null) {
					localPosition = value;
					return;
				}
				Vector3 p = parentT.position, s = parentT.lossyScale;
				localPosition = new Vector3 ((value.x - p.x) / s.x, (value.y - p.y) / s.y, (value.z - p.z) / s.z);
			}
		}

		public void Rotate (Vector3 eulerAngles)
		{
			localRotation = Mul (localRotation, Mul (AngleAxis (eulerAngles.y, 0, 1, 0), Mul (AngleAxis (eulerAngles.x, 1, 0, 0), AngleAxis (eulerAngles.z, 0, 0, 1))));
		}

		public void Rotate (Vector3 axis, float angle)
		{
			float l = (float)Math.Sqrt (axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
			localRotation = Mul (localRotation, AngleAxis (angle, axis.x / l, axis.y / l, axis.z / l));
		}

		static Quaternion AngleAxis (float degrees, float x, float y, float z)
		{
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin (half);
			return new Quaternion (x * s, y * s, z * s, (float)Math.Cos (half));
		}

		static Quaternion Mul (Quaternion a, Quaternion b)
		{
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect (0, 0, 1, 1);

		/// <summary>The first camera on an active object named "Main Camera", else the first on an active object.</summary>
		public static Camera main {
			get {
				Camera first = null;
				foreach (GameObject g in Engine.objects) {
					Camera c = g.GetComponent (typeof(Camera)) as Camera;
					if ((object)c == null || !g.activeInHierarchy)
						continue;
					// Unity picks the main camera by the MainCamera tag; this stub goes by the
					// object's name instead.
					if (g.name == "Main Camera")
						return c;
					if ((object)first == null)
						first = c;
				}
				return first;
			}
		}

		/// <summary>Orthographic: the camera's position is the centre of its rect; orthographicSize is half its height.</summary>
		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			float w = Screen.width * rect.width, h = Screen.height * rect.height, unit = h / (2 * orthographicSize);
			Vector3 c = transform.position;
			return new Vector3 (Screen.width * rect.x + w / 2 + (p.x - c.x) * unit, Screen.height * rect.y + h / 2 + (p.y - c.y) * unit, p.z - c.z);
		}
	}

	/// <summary>A named placeholder; nothing is loaded.</summary>
	public class AudioClip : Object
	{
		public AudioClip (string name) { this.name = name; }
	}

	/// <summary>Records what would play; no sound.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// In this stub isPlaying stays true until Stop is called; in Unity it turns false when a
		/// non-looping clip ends.
		/// </summary>
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class TextAsset : Object
	{
		readonly string _text;

		internal TextAsset (string name, string text)
		{
			this.name = name;
			_text = text;
		}

		public string text { get { return _text; } }
	}

	public class ParticleEmitter : Component
	{
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string menuName) { }
	}

	public class ExecuteInEditMode : Attribute
	{
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IScore
	{
		string userID { get; }
		string formattedValue { get; }
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class Score : IScore
	{
		public string userID { get; set; }
		public string formattedValue { get; set; }
	}
}
