// Stand-in for the Unity engine's player loop: the controls the host uses (scenes, frames, reset,
// quit, opened URLs, errors) and the lifecycle calls of the scripts (Awake, OnEnable, Start,
// Update, LateUpdate, OnGUI, OnDisable, OnDestroy, SendMessage) through reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Folder of PlayerPrefs' file; PlayerPrefs load from it on Reset().</summary>
		public static string SaveFolder;
		/// <summary>Set by Application.Quit().</summary>
		public static bool QuitRequested;
		public static List<string> OpenedUrls = new List<string> ();
		/// <summary>Exceptions thrown by scripts' engine calls (logged to standard error; the frame goes on).</summary>
		public static List<string> Errors = new List<string> ();

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Object> pendingDestroy = new List<Object> ();
		static readonly Dictionary<int, Action> _scenes = new Dictionary<int, Action> ();
		static readonly List<MonoBehaviour> _held = new List<MonoBehaviour> ();
		static readonly Dictionary<(Type, string, bool), MethodInfo> _methods = new Dictionary<(Type, string, bool), MethodInfo> ();
		static int _holding;
		static bool _inFrame;
		static int _pendingLevel = -1;

		/// <summary>Every live GameObject (roots and children), in creation order.</summary>
		public static List<GameObject> Objects { get { return objects; } }

		/// <summary>Destroys every object at once (no OnDestroy) and clears all state; reloads PlayerPrefs.</summary>
		public static void Reset ()
		{
			foreach (GameObject g in objects) {
				foreach (Component c in g.components)
					c.destroyed = true;
				g.destroyed = true;
			}
			objects.Clear ();
			pendingDestroy.Clear ();
			_held.Clear ();
			_scenes.Clear ();
			_holding = 0;
			_inFrame = false;
			_pendingLevel = -1;
			Input.EndFrame ();
			Input.mousePosition = new Vector3 ();
			Event.current.type = EventType.Repaint;
			Time.deltaTime = 0;
			QuitRequested = false;
			OpenedUrls.Clear ();
			Errors.Clear ();
			PlayerPrefs.Load ();
		}

		public static void RegisterScene (int level, Action build) { _scenes [level] = build; }

		/// <summary>
		/// One frame: Start (behaviours there before the frame, once), Update, LateUpdate, OnGUI,
		/// then pending Destroys, then a pending LoadLevel, then the one-frame input is cleared.
		/// </summary>
		public static void Frame (float deltaTime)
		{
			Time.deltaTime = deltaTime;
			_inFrame = true;
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject g in objects.ToArray ())
				foreach (Component c in g.components)
					if (c is MonoBehaviour)
						list.Add ((MonoBehaviour)c);
			foreach (MonoBehaviour b in list)
				if (Runs (b) && !b.started) {
					b.started = true;
					Call (b, "Start");
				}
			foreach (MonoBehaviour b in list)
				if (Runs (b) && b.started)
					Call (b, "Update");
			foreach (MonoBehaviour b in list)
				if (Runs (b) && b.started)
					Call (b, "LateUpdate");
			Event.current.type = Input.mouseUp ? EventType.MouseUp : EventType.Repaint;
			foreach (MonoBehaviour b in list)
				if (Runs (b) && b.started)
					Call (b, "OnGUI");
			Event.current.type = EventType.Repaint;
			while (pendingDestroy.Count > 0) {
				Object[] dead = pendingDestroy.ToArray ();
				pendingDestroy.Clear ();
				foreach (Object o in dead)
					Kill (o, true);
			}
			_inFrame = false;
			if (_pendingLevel >= 0) {
				int level = _pendingLevel;
				_pendingLevel = -1;
				Load (level);
			}
			Input.EndFrame ();
		}

		static bool Runs (MonoBehaviour b) { return !b.destroyed && b.awoken && b.owner.activeInHierarchy; }

		internal static void LoadLevel (int level)
		{
			if (_inFrame)
				_pendingLevel = level;
			else
				Load (level);
		}

		// Destroys the scene (with OnDisable / OnDestroy) and builds the level through its builder.
		static void Load (int level)
		{
			foreach (GameObject g in objects.ToArray ())
				if ((object)g.transform.parentT == null)
					Kill (g, true);
			pendingDestroy.Clear ();
			Action build;
			if (!_scenes.TryGetValue (level, out build)) {
				Debug.LogError ("No scene builder for level " + level);
				return;
			}
			Hold ();
			try {
				build ();
			} finally {
				Release ();
			}
		}

		// While held (a scene builder or a clone in progress), Awake / OnEnable wait until the end.
		static void Hold () { _holding++; }

		static void Release ()
		{
			if (--_holding > 0)
				return;
			while (_held.Count > 0) {
				MonoBehaviour[] list = _held.ToArray ();
				_held.Clear ();
				foreach (MonoBehaviour b in list)
					Wake (b);
			}
		}

		internal static void Created (MonoBehaviour b)
		{
			if (_holding > 0)
				_held.Add (b);
			else
				Wake (b);
		}

		// Awake once and OnEnable, when the object is active in the hierarchy.
		static void Wake (MonoBehaviour b)
		{
			if (b.destroyed || !b.owner.activeInHierarchy)
				return;
			if (!b.awoken) {
				b.awoken = true;
				Call (b, "Awake");
			}
			if (!b.enabledNow && !b.destroyed && b.owner.activeInHierarchy) {
				b.enabledNow = true;
				Call (b, "OnEnable");
			}
		}

		internal static void Enable (GameObject g)
		{
			if (_holding > 0)
				return;
			foreach (MonoBehaviour b in Behaviours (g))
				Wake (b);
		}

		internal static void Disable (GameObject g)
		{
			foreach (MonoBehaviour b in Behaviours (g))
				if (b.enabledNow) {
					b.enabledNow = false;
					Call (b, "OnDisable");
				}
		}

		// The behaviours of g and everything below it, parents first.
		static List<MonoBehaviour> Behaviours (GameObject g)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject o in Tree (g, new List<GameObject> ()))
				foreach (Component c in o.components)
					if (c is MonoBehaviour)
						list.Add ((MonoBehaviour)c);
			return list;
		}

		static List<GameObject> Tree (GameObject g, List<GameObject> list)
		{
			list.Add (g);
			foreach (Transform t in g.transform.children)
				Tree (t.gameObject, list);
			return list;
		}

		// Destroys now: a GameObject with its children, or one component. calls: OnDisable / OnDestroy.
		static void Kill (Object o, bool calls)
		{
			if (!Object.Alive (o))
				return;
			GameObject g = o as GameObject;
			if ((object)g == null) {
				Component c = o as Component;
				if (c is Transform)
					return;
				if (c is MonoBehaviour && calls)
					Finish ((MonoBehaviour)c);
				if ((object)c != null)
					c.owner.components.Remove (c);
				o.destroyed = true;
				return;
			}
			List<GameObject> tree = Tree (g, new List<GameObject> ());
			if (calls)
				foreach (MonoBehaviour b in Behaviours (g))
					Finish (b);
			if ((object)g.transform.parentT != null)
				g.transform.parentT.children.Remove (g.transform);
			foreach (GameObject d in tree) {
				objects.Remove (d);
				foreach (Component c in d.components)
					c.destroyed = true;
				d.destroyed = true;
			}
		}

		static void Finish (MonoBehaviour b)
		{
			if (b.enabledNow) {
				b.enabledNow = false;
				Call (b, "OnDisable");
			}
			if (b.awoken)
				Call (b, "OnDestroy");
		}

		/// <summary>
		/// Instantiate: clones the tree, copies the components' fields (references into the tree
		/// point at the clone's parts), names the root "&lt;name&gt;(Clone)" and makes it active,
		/// then runs Awake / OnEnable.
		/// </summary>
		internal static Object Clone (Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> (ReferenceEqualityComparer.Instance);
			Hold ();
			GameObject clone;
			try {
				clone = CloneTree (source, null, map);
				clone.name = source.name + "(Clone)";
				clone.activeSelf = true;
				foreach (KeyValuePair<Object, Object> kv in map)
					if (kv.Key is Component && !(kv.Key is Transform))
						CopyFields (kv.Key, kv.Value, map);
			} finally {
				Release ();
			}
			return original is GameObject ? clone : map [original];
		}

		static GameObject CloneTree (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject (source.name);
			g.activeSelf = source.activeSelf;
			map [source] = g;
			map [source.transform] = g.transform;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			g.transform.parent = parent;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed) {
					Component copy = (Component)Activator.CreateInstance (c.GetType (), true);
					g.Attach (copy);
					map [c] = copy;
				}
			foreach (Transform t in source.transform.children.ToArray ())
				if (!t.destroyed)
					CloneTree (t.gameObject, g.transform, map);
			return g;
		}

		// Every instance field declared below the engine's own component classes.
		static void CopyFields (Object source, Object copy, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType (); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly)
						f.SetValue (copy, Remap (f.GetValue (source), map));
		}

		// References into the cloned tree point at the clone's parts; arrays and lists are copied.
		static object Remap (object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if ((object)o != null) {
				Object mapped;
				return map.TryGetValue (o, out mapped) ? mapped : o;
			}
			Array a = value as Array;
			if (a != null && a.Rank == 1) {
				Array copy = (Array)a.Clone ();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue (Remap (copy.GetValue (i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && !(value is Array) && value.GetType ().GetConstructor (Type.EmptyTypes) != null) {
				IList copy = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object e in list)
					copy.Add (Remap (e, map));
				return copy;
			}
			return value;
		}

		/// <summary>SendMessage: calls the method (any access, found up the type chain) on each behaviour of an active object.</summary>
		internal static void Send (GameObject g, string name, object value, bool withValue)
		{
			if (!g.activeInHierarchy)
				return;
			foreach (Component c in g.components.ToArray ()) {
				MethodInfo m = c is MonoBehaviour && !c.destroyed ? Method (c.GetType (), name, withValue) : null;
				if (m == null)
					continue;
				try {
					m.Invoke (c, m.GetParameters ().Length == 0 ? null : new object[] { value });
				} catch (TargetInvocationException e) {
					ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
				}
			}
		}

		// An engine call: an exception is logged and recorded in Errors, and the frame goes on.
		static void Call (MonoBehaviour b, string name)
		{
			MethodInfo m = Method (b.GetType (), name, false);
			if (m == null)
				return;
			try {
				m.Invoke (b, m.GetParameters ().Length == 0 ? null : new object[1]);
			} catch (TargetInvocationException e) {
				string error = b.GetType ().Name + "." + name + " on " + b.name + ": " + e.InnerException;
				Console.Error.WriteLine (error);
				Errors.Add (error);
			}
		}

		// The method so named, most derived first, with one parameter when a value is sent (else none), or null.
		static MethodInfo Method (Type type, string name, bool withValue)
		{
			(Type, string, bool) key = (type, name, withValue);
			MethodInfo found;
			if (_methods.TryGetValue (key, out found))
				return found;
			MethodInfo other = null;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					int n = m.GetParameters ().Length;
					if (m.Name != name || n > 1 || m.IsGenericMethodDefinition)
						continue;
					if (n == (withValue ? 1 : 0)) {
						found = m;
						break;
					}
					if (other == null)
						other = m;
				}
			found = found ?? other;
			_methods [key] = found;
			return found;
		}
	}
}
