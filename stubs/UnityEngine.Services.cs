// Stand-in for the Unity engine's services (UnityEngine): Time, Screen, Input, Event, Application,
// Debug, PlayerPrefs and Resources. The host sets time, screen and input (see Engine.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Set by Engine.Frame.</summary>
		public static float deltaTime;
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 800;
	}

	/// <summary>
	/// Input state the host sets between frames: what it presses shows for the next frame and is
	/// cleared at the end of that frame. mousePosition stays until set again.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> _down = new HashSet<KeyCode> (), _up = new HashSet<KeyCode> ();
		static readonly List<Touch> _touches = new List<Touch> ();
		static bool _mouseDown;
		internal static bool mouseUp;

		public static Vector3 mousePosition { get; set; }

		public static bool GetKeyDown (KeyCode key) { return _down.Contains (key); }
		public static bool GetKeyUp (KeyCode key) { return _up.Contains (key); }
		public static bool GetMouseButtonDown (int button) { return button == 0 && _mouseDown; }
		public static int touchCount { get { return _touches.Count; } }
		public static Touch GetTouch (int index) { return _touches [index]; }

		public static void PressKey (KeyCode key) { _down.Add (key); }
		public static void ReleaseKey (KeyCode key) { _up.Add (key); }
		public static void PressMouse () { _mouseDown = true; }
		public static void ReleaseMouse () { mouseUp = true; }
		public static void AddTouch (Touch touch) { _touches.Add (touch); }

		internal static void EndFrame ()
		{
			_down.Clear ();
			_up.Clear ();
			_touches.Clear ();
			_mouseDown = false;
			mouseUp = false;
		}
	}

	/// <summary>Event.current.type is MouseUp during the OnGUI calls of a frame after Input.ReleaseMouse(), else Repaint.</summary>
	public class Event
	{
		static readonly Event _current = new Event ();

		public EventType type = EventType.Repaint;
		public static Event current { get { return _current; } }
	}

	public static class Application
	{
		public static int targetFrameRate;

		/// <summary>Done at the end of the current frame, or at once outside a frame.</summary>
		public static void LoadLevel (int index) { Engine.LoadLevel (index); }

		public static void Quit ()
		{
			Debug.Log ("Application.Quit");
			Engine.QuitRequested = true;
		}

		public static void OpenURL (string url)
		{
			Debug.Log ("Application.OpenURL " + url);
			Engine.OpenedUrls.Add (url);
		}
	}

	/// <summary>Everything goes to standard error.</summary>
	public static class Debug
	{
		public static void Log (object message) { Console.Error.WriteLine (message); }
		public static void LogWarning (object message) { Console.Error.WriteLine ("Warning: " + message); }
		public static void LogError (object message) { Console.Error.WriteLine ("Error: " + message); }
	}

	/// <summary>
	/// Settings kept in memory; Save() writes them all to prefs.txt in Engine.SaveFolder (when set),
	/// and Engine.Reset() reads them back. A line: i|s, Base64 key, value (Base64 for strings).
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> _values = new Dictionary<string, object> ();

		public static int GetInt (string key) { return GetInt (key, 0); }

		public static int GetInt (string key, int defaultValue)
		{
			object v;
			return _values.TryGetValue (key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetInt (string key, int value) { _values [key] = value; }

		public static string GetString (string key) { return GetString (key, ""); }

		public static string GetString (string key, string defaultValue)
		{
			object v;
			return _values.TryGetValue (key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetString (string key, string value) { _values [key] = value; }

		public static void Save ()
		{
			if (Engine.SaveFolder == null)
				return;
			Directory.CreateDirectory (Engine.SaveFolder);
			StringBuilder sb = new StringBuilder ();
			foreach (KeyValuePair<string, object> kv in _values) {
				string key = B64 (kv.Key);
				if (kv.Value is int)
					sb.Append ("i ").Append (key).Append (' ').Append ((int)kv.Value).Append ('\n');
				else
					sb.Append ("s ").Append (key).Append (' ').Append (B64 ((string)kv.Value)).Append ('\n');
			}
			File.WriteAllText (FilePath (), sb.ToString ());
		}

		internal static void Load ()
		{
			_values.Clear ();
			if (Engine.SaveFolder == null || !File.Exists (FilePath ()))
				return;
			foreach (string line in File.ReadAllLines (FilePath ())) {
				string[] p = line.Split (' ');
				if (p.Length != 3)
					continue;
				string key = Encoding.UTF8.GetString (Convert.FromBase64String (p [1]));
				if (p [0] == "i")
					_values [key] = int.Parse (p [2]);
				else
					_values [key] = Encoding.UTF8.GetString (Convert.FromBase64String (p [2]));
			}
		}

		static string FilePath () { return Path.Combine (Engine.SaveFolder, "prefs.txt"); }
		static string B64 (string s) { return Convert.ToBase64String (Encoding.UTF8.GetBytes (s ?? "")); }
	}

	public static class Resources
	{
		/// <summary>A TextAsset from Resources/&lt;path&gt;.txt beside the game's assembly, or null; as in Unity, path names no extension.</summary>
		public static Object Load (string path)
		{
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists (file) ? new TextAsset (path, File.ReadAllText (file)) : null;
		}
	}
}
