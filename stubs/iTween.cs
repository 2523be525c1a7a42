// Stand-in for iTween: moves, scales or recolours an object linearly over "time" seconds of frames,
// then sends "onComplete" to "onCompleteTarget" (else to the object itself).
// One iTween component per object runs one tween of each kind; a new tween of a kind replaces the
// running one. The component removes itself when none is left.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	const int MOVE = 0;
	const int SCALE = 1;
	const int COLOR = 2;

	class Tween
	{
		public bool local;
		public Vector3 from, to;
		public Color colorFrom, colorTo;
		public float time, elapsed;
		public string onComplete;
		public GameObject onCompleteTarget;
	}

	Tween[] _tweens = new Tween[3];
	bool _done;
	iTween _next;

	// Keys are matched without case.
	public static Hashtable Hash (params object[] args)
	{
		Hashtable h = new Hashtable (StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) {
			h [args [i]] = args [i + 1];
		}
		return h;
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		Tween t = Begin (target, MOVE, args);
		t.from = t.local ? target.transform.localPosition : target.transform.position;
		t.to = (Vector3)args ["position"];
	}

	public static void ScaleTo (GameObject target, Hashtable args)
	{
		Tween t = Begin (target, SCALE, args);
		t.from = target.transform.localScale;
		t.to = (Vector3)args ["scale"];
	}

	public static void ColorTo (GameObject target, Hashtable args)
	{
		Tween t = Begin (target, COLOR, args);
		UIWidget w = target.GetComponent (typeof(UIWidget)) as UIWidget;
		t.colorFrom = w != null ? w.color : new Color (1f, 1f, 1f, 1f);
		t.colorTo = (Color)args ["color"];
	}

	static Tween Begin (GameObject target, int kind, Hashtable args)
	{
		iTween it = target.GetComponent (typeof(iTween)) as iTween;
		if (it == null) {
			it = target.AddComponent (typeof(iTween)) as iTween;
		}
		// A finished component stays until the end of the frame; its successor takes the new tweens.
		while (it._done) {
			if (it._next == null) {
				it._next = target.AddComponent (typeof(iTween)) as iTween;
			}
			it = it._next;
		}
		Tween t = new Tween ();
		t.local = args ["islocal"] != null && (bool)args ["islocal"];
		t.time = args ["time"] != null ? Convert.ToSingle (args ["time"]) : 1f;
		t.onComplete = args ["oncomplete"] as string;
		t.onCompleteTarget = args ["oncompletetarget"] as GameObject;
		it._tweens [kind] = t;
		return t;
	}

	void Update ()
	{
		for (int kind = 0; kind < _tweens.Length; kind++) {
			Tween t = _tweens [kind];
			if (t == null) {
				continue;
			}
			t.elapsed += Time.deltaTime;
			float f = t.time > 0f && t.elapsed < t.time ? t.elapsed / t.time : 1f;
			Apply (kind, t, f);
			if (f < 1f) {
				continue;
			}
			_tweens [kind] = null;
			if (t.onComplete != null) {
				(t.onCompleteTarget != null ? t.onCompleteTarget : gameObject).SendMessage (t.onComplete);
			}
		}
		// A callback may have started the next tween here; otherwise nothing is left to run.
		if (_tweens [MOVE] == null && _tweens [SCALE] == null && _tweens [COLOR] == null) {
			_done = true;
			Destroy (this);
		}
	}

	void Apply (int kind, Tween t, float f)
	{
		if (kind == COLOR) {
			UIWidget w = GetComponent (typeof(UIWidget)) as UIWidget;
			if (w != null) {
				Color a = t.colorFrom, b = t.colorTo;
				w.color = f >= 1f ? b : new Color (a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
			}
			return;
		}
		Vector3 v = f >= 1f ? t.to : t.from + (t.to - t.from) * f;
		if (kind == SCALE) {
			transform.localScale = v;
		} else if (t.local) {
			transform.localPosition = v;
		} else {
			transform.position = v;
		}
	}
}
