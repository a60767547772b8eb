// Stand-in for NGUI's widgets, panels, layout and camera: they hold what they are given and lay out their children; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	Color _tint = Color.white;
	public Color color { get { return _tint; } set { _tint = value; } }
	public float alpha { get { return _tint.a; } set { _tint.a = value; } }
}

public class UILabel : UIWidget
{
	string _shown = "";
	public int lineWidth;
	public string text { get { return _shown; } set { _shown = value ?? ""; } }
}

public class UISprite : UIWidget
{
	string _name = "";
	public string spriteName { get { return _name; } set { _name = value; } }
	/// <summary>Sizes the sprite to its art; there is no art here.</summary>
	public void MakePixelPerfect() { }
}

public class UISlider : MonoBehaviour
{
	float _level = 1f;
	public float sliderValue { get { return _level; } set { _level = Mathf.Clamp01(value); } }
}

/// <summary>A box that shows its check sprite while it is ticked.</summary>
public class UICheckbox : MonoBehaviour
{
	public UISprite checkSprite;
	bool _ticked;

	public bool isChecked
	{
		get { return _ticked; }
		set
		{
			_ticked = value;
			if (checkSprite != null) checkSprite.alpha = value ? 1f : 0f;
		}
	}
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}

public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 clipRange;
}

/// <summary>Lays out its active children in their order: side by side, or one under the other.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
		int slot = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			Vector3 at = arrangement == Arrangement.Horizontal ? new Vector3(slot * cellWidth, 0f) : new Vector3(0f, -slot * cellHeight);
			child.localPosition = new Vector3(at.x, at.y, child.localPosition.z);
			slot++;
		}
	}
}

/// <summary>Lines its active children up side by side, in their order.</summary>
public class UITable : MonoBehaviour
{
	const float Spacing = 100f;

	public void Reposition()
	{
		int slot = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(slot * Spacing, 0f, child.localPosition.z);
			slot++;
		}
	}
}

/// <summary>Moves its panel's content; restricted to the bounds its host gives it.</summary>
public class UIDraggablePanel : MonoBehaviour
{
	public Bounds contentBounds = new Bounds(Vector3.zero, new Vector3(100000f, 100000f, 0f));

	public void MoveAbsolute(Vector3 absolute)
	{
		transform.localPosition += absolute;
	}

	public void RestrictWithinBounds(bool instant)
	{
		Vector3 p = transform.localPosition, lo = contentBounds.min, hi = contentBounds.max;
		transform.localPosition = new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), p.z);
	}
}

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();
	public int manualHeight = 720;
	public int activeHeight { get { return manualHeight; } }
	public float pixelSizeAdjustment { get { return (float)manualHeight / Screen.height; } }
	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }
}

public class UIStretch : MonoBehaviour
{
	public enum Style { None, Horizontal, Vertical, Both, BasedOnHeight }
	public Vector2 relativeSize = Vector2.one;
}

/// <summary>NGUI's event camera: selection and clicks go through it as messages to the objects.</summary>
public class UICamera : MonoBehaviour
{
	static GameObject _selected;
	public Camera cachedCamera { get { return GetComponent<Camera>(); } }
	public static GameObject fallThrough;
	public static Camera mainCamera
	{
		get { return Camera.allCameras.FirstOrDefault(c => c.GetComponent<UICamera>() != null) ?? Camera.main; }
	}

	public static GameObject selectedObject
	{
		get { return _selected; }
		set
		{
			if (_selected == value) return;
			if (_selected != null) _selected.SendMessage("OnSelect", false);
			_selected = value;
			if (_selected != null) _selected.SendMessage("OnSelect", true);
		}
	}

	static int _lastFrameSeen = -1;

	// The mouse's presses hit no widget here (nothing is drawn), so they all go to fallThrough.
	void Update()
	{
		if (_lastFrameSeen == Time.frameCount || fallThrough == null) return;
		_lastFrameSeen = Time.frameCount;
		if (Input.GetMouseButtonDown(0)) fallThrough.SendMessage("OnPress", true);
		if (Input.GetMouseButtonUp(0))
		{
			fallThrough.SendMessage("OnPress", false);
			fallThrough.SendMessage("OnClick");
		}
	}

	/// <summary>A press and release on an object, as a tap makes it; a press that hits nothing goes to fallThrough.</summary>
	public static void Click(GameObject go)
	{
		GameObject target = go ?? fallThrough;
		if (target == null) return;
		target.SendMessage("OnPress", true);
		target.SendMessage("OnPress", false);
		target.SendMessage("OnClick");
	}
}

public static class NGUITools
{
	public static float soundVolume = 1f;

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }

	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		return Camera.allCameras.FirstOrDefault(c => (c.cullingMask & mask) != 0 && c.GetComponent<UICamera>() != null)
			?? Camera.allCameras.FirstOrDefault(c => (c.cullingMask & mask) != 0);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : go.GetComponentInParent<T>();
	}
}
