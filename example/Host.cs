// The example host: does the engine's part for the game's scripts. It starts a fresh game (scene
// builders in Scenes.cs), runs frames of 1/60 s and turns text commands into the input the engine
// and NGUI would give (clicks, presses, swipes, keys, touches), and prints what the game shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using UnityEngine;

public class Host
{
	const float FRAME = 1f / 60;
	const float SWIPE = 60;	// pixels a drag moves the mouse

	bool _quit;

	public bool Quit { get { return _quit || Engine.QuitRequested; } }

	// --scene 0|1 (0), --seed N, --screen WxH (640x960), --save DIR (PlayerPrefs' folder).
	public Host (params string[] args)
	{
		int scene = 0, width = 640, height = 960;
		int? seed = null;
		string save = Path.Combine (Path.GetTempPath (), "match3-save");
		for (int i = 0; i + 1 < args.Length; i += 2) {
			switch (args [i]) {
			case "--scene":
				scene = int.Parse (args [i + 1]);
				break;
			case "--seed":
				seed = int.Parse (args [i + 1]);
				break;
			case "--screen":
				string[] wh = args [i + 1].Split ('x');
				width = int.Parse (wh [0]);
				height = int.Parse (wh [1]);
				break;
			case "--save":
				save = args [i + 1];
				break;
			default:
				throw new ArgumentException ("unknown option " + args [i]);
			}
		}
		ResetStatics ();
		Engine.SaveFolder = save;
		Engine.Reset ();
		Screen.width = width;
		Screen.height = height;
		if (seed.HasValue)
			UnityEngine.Random.seed = seed.Value;
		Engine.RegisterScene (0, Scenes.Logo);
		Engine.RegisterScene (1, Scenes.Game);
		Application.LoadLevel (scene);
		Engine.Frame (FRAME);
	}

	// As in a fresh process: every static field of the game and the stand-ins back to its start value.
	static void ResetStatics ()
	{
		List<Type> types = new List<Type> ();
		foreach (Assembly a in new Assembly[] { typeof(GameEngine).Assembly, typeof(Engine).Assembly })
			foreach (Type t in a.GetTypes ())
				if (!t.ContainsGenericParameters)
					types.Add (t);
		foreach (Type t in types)
			foreach (FieldInfo f in t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue (null, f.FieldType.IsValueType ? Activator.CreateInstance (f.FieldType) : null);
		// A static constructor runs once a process (reflection's Invoke does nothing the second
		// time), so one dynamic method calls them all again.
		DynamicMethod rerun = new DynamicMethod ("RerunTypeInitializers", null, Type.EmptyTypes, typeof(Host).Module, true);
		ILGenerator il = rerun.GetILGenerator ();
		foreach (Type t in types)
			if (t.TypeInitializer != null)
				il.Emit (OpCodes.Call, t.TypeInitializer);
		il.Emit (OpCodes.Ret);
		((Action)rerun.CreateDelegate (typeof(Action))) ();
	}

	public static int Main (string[] args)
	{
		Host host = new Host (args);
		string line;
		while (!host.Quit && (line = Console.ReadLine ()) != null) {
			string output = host.Do (line);
			if (output.Length > 0)
				Console.WriteLine (output);
		}
		return 0;
	}

	// Runs one command line; returns what it prints.
	public string Do (string command)
	{
		string[] w = command.Trim ().Split (new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return "";
		try {
			switch (w [0]) {
			case "frames":
				Frames (int.Parse (w [1]));
				return "";
			case "wait":
				Wait (double.Parse (w [1], System.Globalization.CultureInfo.InvariantCulture));
				return "";
			case "click":
				return Click (Rest (command, 1));
			case "drag":
				return Drag (int.Parse (w [1]), int.Parse (w [2]), w [3]);
			case "tap":
			case "tapcell":
				return Tap (int.Parse (w [1]), int.Parse (w [2]), w [0] == "tapcell");
			case "key":
				KeyCode key = (KeyCode)Enum.Parse (typeof(KeyCode), w [1]);
				Input.PressKey (key);
				Engine.Frame (FRAME);
				Input.ReleaseKey (key);
				Engine.Frame (FRAME);
				return "";
			case "touch":
				Input.AddTouch (new Touch { phase = TouchPhase.Began, position = new Vector2 (Screen.width / 2, Screen.height / 2) });
				Engine.Frame (FRAME);
				Input.AddTouch (new Touch { phase = TouchPhase.Ended, position = new Vector2 (Screen.width / 2, Screen.height / 2) });
				Engine.Frame (FRAME);
				return "";
			case "type":
				return TypeText (w [1], Rest (command, 2));
			case "show":
				return Show ();
			case "quit":
				_quit = true;
				return "";
			}
			return "unknown command: " + w [0];
		} catch (Exception e) {
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			string error = "error: " + command.Trim () + ": " + e;
			Console.Error.WriteLine (error);
			Engine.Errors.Add (error);
			return "error: " + e.GetType ().Name + ": " + e.Message;
		}
	}

	// The command line after its first n words.
	static string Rest (string command, int n)
	{
		string[] p = command.Trim ().Split (new char[] { ' ', '\t' }, n + 1, StringSplitOptions.RemoveEmptyEntries);
		return p.Length > n ? p [n].Trim () : "";
	}

	void Frames (int n)
	{
		for (int i = 0; i < n && !Quit; i++)
			Engine.Frame (FRAME);
	}

	// Frames of 1/60 s, paced so that s seconds of real time pass (the game's clock is DateTime.Now).
	void Wait (double s)
	{
		System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew ();
		for (int n = 1; watch.Elapsed.TotalSeconds < s && !Quit; n++) {
			Engine.Frame (FRAME);
			long ahead = n * 1000L / 60 - watch.ElapsedMilliseconds;
			if (ahead > 0)
				System.Threading.Thread.Sleep ((int)ahead);
		}
	}

	// NGUI's OnClick on the active object so named, then a frame.
	string Click (string name)
	{
		GameObject g = Find (name);
		if (g == null)
			return "no active object " + name;
		g.SendMessage ("OnClick");
		Engine.Frame (FRAME);
		return "";
	}

	// A swipe on the cube at row r, column c (row 0 at the bottom, screen y up is "up"): the
	// mouse goes down on it (OnPress(true)), moves SWIPE pixels and is released, which GameCube's
	// OnGUI sees as MouseUp; then NGUI's OnPress(false).
	string Drag (int r, int c, string direction)
	{
		GameObject cube = Cell ("_cubeData", r, c);
		if (cube == null)
			return "no cube at " + r + " " + c;
		Vector3 start = ScreenPoint (cube);
		Vector3 move;
		switch (direction) {
		case "up":
			move = new Vector3 (0, SWIPE, 0);
			break;
		case "down":
			move = new Vector3 (0, -SWIPE, 0);
			break;
		case "left":
			move = new Vector3 (-SWIPE, 0, 0);
			break;
		case "right":
			move = new Vector3 (SWIPE, 0, 0);
			break;
		default:
			return "no direction " + direction;
		}
		Input.mousePosition = start;
		Input.PressMouse ();
		cube.SendMessage ("OnPress", true);
		Input.mousePosition = start + move;
		Input.ReleaseMouse ();
		Engine.Frame (FRAME);
		if (cube)
			cube.SendMessage ("OnPress", false);
		return "";
	}

	// A press and release on the cube (or the background cell) at row r, column c, then a frame.
	string Tap (int r, int c, bool cell)
	{
		GameObject g = Cell (cell ? "_backgroundBlock" : "_cubeData", r, c);
		if (g == null)
			return "no " + (cell ? "cell" : "cube") + " at " + r + " " + c;
		Input.mousePosition = ScreenPoint (g);
		g.SendMessage ("OnPress", true);
		if (g)
			g.SendMessage ("OnPress", false);
		Engine.Frame (FRAME);
		return "";
	}

	string TypeText (string name, string text)
	{
		GameObject g = Find (name);
		UIInput input = g == null ? null : g.GetComponent (typeof(UIInput)) as UIInput;
		if (input == null)
			return "no input " + name;
		input.text = text;
		return "";
	}

	// What the screen shows: view, user, game values, message, tutorial, combo, time bar, board.
	string Show ()
	{
		StringBuilder sb = new StringBuilder ();
		UIManager ui = UIManager.GetInstance ();
		sb.Append ("view ").Append (ui ? ui.CurrentView () : 0).Append ('\n');
		UserManager user = UserManager.GetInstance ();
		sb.Append ("user stage ").Append (user.Stage).Append (" coins ").Append (user.Corns).Append ('\n');
		GameView gv = GameView.GetInstance ();
		if (gv)
			sb.Append ("game stage ").Append (gv.Stage).Append (" score ").Append (gv.Score).Append (" target ").Append (gv.Target).Append ('\n');
		MessageWindow mw = MessageWindow.GetInstance ();
		GameObject window = mw ? Field (mw, "_window") as GameObject : null;
		if (window) {
			Transform text = window.transform.FindChild ("Message-Label");
			sb.Append ("message ").Append (mw.Type).Append (": ");
			sb.Append (text ? ((UILabel)text.GetComponent (typeof(UILabel))).text : window.name).Append ('\n');
		} else {
			sb.Append ("message none\n");
		}
		TrainingManager tm = TrainingManager.GetInstance ();
		sb.Append ("training ").Append (tm && tm.gameObject.active ? tm.txtLabel.text : "none").Append ('\n');
		sb.Append ("combo ").Append (ComboManager.GetInstance ().GetCombo ()).Append ('\n');
		GameClock clock = GameClock.GetInstance ();
		if (clock)
			sb.Append ("clock ").Append (((UISlider)clock.GetComponent (typeof(UISlider))).sliderValue.ToString ("0.000", System.Globalization.CultureInfo.InvariantCulture)).Append ('\n');
		sb.Append (Board ());
		return sb.ToString ().TrimEnd ('\n');
	}

	// The board, a line a row from the top ("r: " then per column the cube type or '.', and the
	// block kind: . blank, : double blank, g gold, h half gold, # wall, s stone, S double stone,
	// c chain, d double chain, t triple chain).
	string Board ()
	{
		GameEngine engine = GameEngine.GetInstance ();
		StageManager stages = StageManager.GetInstance ();
		if (!engine || Field (stages, "_blocks") == null)
			return "board none\n";
		StringBuilder sb = new StringBuilder ("board\n");
		for (int r = engine.row - 1; r >= 0; r--) {
			sb.Append (r).Append (':');
			for (int c = 0; c < engine.colum; c++) {
				GameObject cube = Cell ("_cubeData", r, c);
				sb.Append (' ').Append (cube ? (char)('0' + ((GameCube)cube.GetComponent (typeof(GameCube))).GetCubeType ()) : '.');
				sb.Append (BlockKind (stages, r, c));
			}
			sb.Append ('\n');
		}
		return sb.ToString ();
	}

	static char BlockKind (StageManager s, int r, int c)
	{
		if (s.BackgroundBlockBLANK_W (r, c))
			return ':';
		if (s.BackgroundBlockGold (r, c))
			return 'g';
		if (s.BackgroundBlockGold_H (r, c))
			return 'h';
		if (s.BackgroundBlockWall1 (r, c))
			return 's';
		if (s.BackgroundBlockWall2 (r, c))
			return 'S';
		if (s.BackgroundBlockWall (r, c))
			return '#';
		if (s.BackgroundBlockChain (r, c))
			return 'c';
		if (s.BackgroundBlockDChain (r, c))
			return 'd';
		if (s.BackgroundBlockTChain (r, c))
			return 't';
		return '.';
	}

	// ---- lookups (read only) ----

	// The active object so named that a tap could reach: in the shown view or in none, and not
	// scaled to (almost) nothing; of several, the last created.
	static GameObject Find (string name)
	{
		UIManager ui = UIManager.GetInstance ();
		GameObject found = null;
		foreach (GameObject g in Engine.Objects) {
			if (g.name != name || !Active (g) || Flat (g))
				continue;
			bool shown = true;
			if (ui && ui.views != null)
				for (int i = 0; i < ui.views.Length; i++)
					if (i != ui.CurrentView () - 1 && Under (g, ui.views [i]))
						shown = false;
			if (shown)
				found = g;
		}
		return found;
	}

	static bool Active (GameObject g)
	{
		for (Transform t = g.transform; t != null; t = t.parent)
			if (!t.gameObject.active)
				return false;
		return true;
	}

	// Scaled to (almost) nothing below its root, as the game hides panels and buttons (0 or
	// 0.001; the root's own scale fits the screen): no tap hits it.
	static bool Flat (GameObject g)
	{
		float x = 1, y = 1;
		for (Transform t = g.transform; t.parent != null; t = t.parent) {
			x *= t.localScale.x;
			y *= t.localScale.y;
		}
		return Mathf.Abs (x) < 0.01f || Mathf.Abs (y) < 0.01f;
	}

	static bool Under (GameObject g, GameObject root)
	{
		for (Transform t = g.transform; t != null; t = t.parent)
			if (t.gameObject == root)
				return true;
		return false;
	}

	// The object in GameEngine's grid so named (_cubeData or _backgroundBlock) at row r, column c.
	static GameObject Cell (string grid, int r, int c)
	{
		GameEngine engine = GameEngine.GetInstance ();
		GameObject[,] cells = engine ? Field (engine, grid) as GameObject[,] : null;
		if (cells == null || r < 0 || c < 0 || r >= cells.GetLength (0) || c >= cells.GetLength (1))
			return null;
		return cells [r, c] ? cells [r, c] : null;
	}

	static object Field (object o, string name)
	{
		return o.GetType ().GetField (name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue (o);
	}

	// Where the UI camera shows the object.
	static Vector3 ScreenPoint (GameObject g)
	{
		UIManager ui = UIManager.GetInstance ();
		Camera cam = ui && ui.GetUICamera () ? ui.GetUICamera () : Camera.main;
		return cam ? cam.WorldToScreenPoint (g.transform.position) : new Vector3 (Screen.width / 2, Screen.height / 2, 0);
	}
}
