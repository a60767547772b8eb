// Stand-in for NGUI's widgets, panels, layout and camera: they hold what they are given and lay out their children; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;
	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	public int lineWidth;
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName = "";
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public override void MakePixelPerfect() { }
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float rawValue = 1f;
	public float sliderValue { get { return rawValue; } set { rawValue = Mathf.Clamp01(value); } }
}

public class UICheckbox : MonoBehaviour
{
	public UISprite checkSprite;
	[SerializeField] bool startsChecked;
	bool mChecked;
	bool mStarted;

	public bool isChecked
	{
		get { return mStarted ? mChecked : startsChecked; }
		set
		{
			if (!mStarted) startsChecked = value;
			mChecked = value;
			if (checkSprite != null) checkSprite.alpha = value ? 1f : 0f;
		}
	}

	void Start()
	{
		mStarted = true;
		isChecked = startsChecked;
	}
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}

public class UIPanel : MonoBehaviour
{
	public static class ClippingStyle
	{
		public const UIDrawCall.Clipping None = UIDrawCall.Clipping.None;
	}

	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 clipRange;
}

/// <summary>Lays out its active children in a grid, in name order when sorted.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;
	public bool hideInactive = true;

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform) if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		if (sorted) list = list.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, depth) : new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

/// <summary>Stacks its active children in columns, one row under the other.</summary>
public class UITable : MonoBehaviour
{
	public int columns;
	public Vector2 padding = Vector2.zero;
	public float cellWidth = 100f;
	public float cellHeight = 100f;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf) continue;
			int col = columns > 0 ? i % columns : i, row = columns > 0 ? i / columns : 0;
			t.localPosition = new Vector3(col * (cellWidth + padding.x), -row * (cellHeight + padding.y), t.localPosition.z);
			i++;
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
	static GameObject mSelected;
	public Camera cachedCamera { get { return GetComponent<Camera>(); } }
	public static GameObject fallThrough;
	public static Camera mainCamera
	{
		get { return Camera.allCameras.FirstOrDefault(c => c.GetComponent<UICamera>() != null) ?? Camera.main; }
	}

	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			if (mSelected != null) mSelected.SendMessage("OnSelect", false);
			mSelected = value;
			if (mSelected != null) mSelected.SendMessage("OnSelect", true);
		}
	}

	static int mLastFrame = -1;

	// The mouse's presses hit no widget here (nothing is drawn), so they all go to fallThrough.
	void Update()
	{
		if (mLastFrame == Time.frameCount || fallThrough == null) return;
		mLastFrame = Time.frameCount;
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
