// Stand-in for the NGUI widgets the scripts use: plain components holding the values the game sets
// and reads. Nothing is drawn. NGUI's camera events (OnClick, OnPress) are sent by the host.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color (1f, 1f, 1f, 1f);
	public int depth;

	public float alpha {
		get { return color.a; }
		set { color = new Color (color.r, color.g, color.b, value); }
	}

	// NGUI redraws a changed widget; there is nothing to redraw here.
	public void MarkAsChanged ()
	{
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UISlicedSprite : UISprite
{
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UIFont : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
	// Centre x, y and size x, y of the panel's clipped area.
	public Vector4 clipRange;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight;
}

// The sprite names a button shows; the game sets them and nothing here reads them.
public class UIImageButton : MonoBehaviour
{
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
}

public class UIDraggablePanel : MonoBehaviour
{
}

public class UIInput : MonoBehaviour
{
	public string text = string.Empty;
}

// Lays its children out in one column, cellHeight apart, the first at the top.
public class UIGrid : MonoBehaviour
{
	public float cellWidth;
	public float cellHeight;

	public void Reposition ()
	{
		for (int i = 0; i < transform.childCount; i++) {
			Transform t = transform.GetChild (i);
			t.localPosition = new Vector3 (0f, -i * cellHeight, t.localPosition.z);
		}
	}
}

// A click toggles it; every change of isChecked sends functionName (no argument) to eventReceiver.
public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName;
	bool _checked;

	public bool isChecked {
		get { return _checked; }
		set {
			if (_checked == value) {
				return;
			}
			_checked = value;
			if (eventReceiver != null) {
				eventReceiver.SendMessage (functionName);
			}
		}
	}

	void OnClick ()
	{
		isChecked = !isChecked;
	}
}

// A bar: ForceUpdate sizes the foreground to the part sliderValue (0 to 1) of fullSize.
public class UISlider : MonoBehaviour
{
	public Transform foreground;
	public Vector2 fullSize;
	float _value = 1f;

	public float sliderValue {
		get { return _value; }
		set { _value = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}

	public void ForceUpdate ()
	{
		if (foreground != null) {
			foreground.localScale = new Vector3 (fullSize.x * _value, fullSize.y, foreground.localScale.z);
		}
	}
}
