using UnityEngine;


/// <summary>
/// Runs in the editor too, so the clip range updates while laying out scenes without entering play
/// mode.
/// </summary>
[ExecuteInEditMode]
public class UIStretchClipping : MonoBehaviour
{
	public UIAnchor.Side side = UIAnchor.Side.Center;
	public Camera uiCamera;
	public UIPanel Panel;
	public UIStretch.Style style;
	public Vector2 relativeSize = Vector2.one;
	public Vector2 absoluteInset = Vector2.zero;
	public Vector2 absoluteOffset = Vector2.zero;
	public Vector2 centerOffset = Vector2.zero;

	UIRoot mRoot;

	void Start()
	{
		if (uiCamera == null)
		{
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
		
		if (Panel == null)
		{
			Panel = GetComponent<UIPanel>();
		}
		
		mRoot = NGUITools.FindInParents<UIRoot>(gameObject);

		Vector2 pos = new Vector2(0, 0);
		// Puts the object at the top edge of the camera's pixel rect, shifted by the vertical
		// offset converted from virtual to screen pixels by dividing by pixelSizeAdjustment.
		pos.y = uiCamera.pixelRect.yMax + (absoluteOffset.y * (1f / ((mRoot != null) ? mRoot.pixelSizeAdjustment : 1f)));
		pos.y = Mathf.RoundToInt(pos.y);

		Vector3 relativePos = uiCamera.ScreenToWorldPoint(new Vector3(pos.x, pos.y));
		// Only the vertical position comes from the screen; x and z keep their current values.
		relativePos.x = transform.position.x;
		relativePos.z = transform.position.z;
		transform.position = relativePos;
    }
    
	void Update()
	{
		// Nothing to stretch unless a style is set and the panel actually clips.
		if (style == UIStretch.Style.None || Panel == null || Panel.clipping == UIDrawCall.Clipping.None)
			return;

		Rect rect;
		rect = new Rect();
		rect = uiCamera.pixelRect;
			
		float w = rect.width;
		float h = rect.height;

		// Adjust the width and height
		float adjust = (mRoot != null) ? mRoot.pixelSizeAdjustment : 1f;
		// Converts screen pixels into UIRoot virtual pixels. For example, with a 1536 pixel high
		// screen and an activeHeight of 768, the ratio is 0.5, so a 2048 wide screen counts as
		// 1024 units wide.
		if (adjust != 1f && h > 1f)
		{
			float ratio = mRoot.activeHeight / h;
			w *= ratio;
			h *= ratio;
		}
			
		Vector4 clipRange = Panel.clipRange;

		// Size adjustment
		if (style == UIStretch.Style.BasedOnHeight)
		{
			// BasedOnHeight sets both axes from the adjusted height.
			clipRange.z = relativeSize.x * h;
			clipRange.w = relativeSize.y * h;
		}
		else
		{
			if (style == UIStretch.Style.Both || style == UIStretch.Style.Horizontal)
				clipRange.z = relativeSize.x * w;
			if (style == UIStretch.Style.Both || style == UIStretch.Style.Vertical)
				clipRange.w = relativeSize.y * h;
		}

		// Ideal position = center
		float leftEdge = (rect.xMin + rect.xMax) * 0.5f;
		float bottomEdge = (rect.yMin + rect.yMax) * 0.5f;
		Vector3 pos = new Vector2(leftEdge, bottomEdge);

		// Horizontal positioning
		if (side == UIAnchor.Side.Right || side == UIAnchor.Side.TopRight || side == UIAnchor.Side.BottomRight)
		{
			pos.x = rect.xMax;
		}
		else if (side == UIAnchor.Side.Top || side == UIAnchor.Side.Center || side == UIAnchor.Side.Bottom)
		{
			pos.x = leftEdge;
		}
		else
		{
			pos.x = rect.xMin;
		}

        // Vertical positioning
        if (side == UIAnchor.Side.Top || side == UIAnchor.Side.TopRight || side == UIAnchor.Side.TopLeft)
        {
            pos.y = rect.yMax;
        }
        else if (side == UIAnchor.Side.Left || side == UIAnchor.Side.Center || side == UIAnchor.Side.Right)
        {
            pos.y = bottomEdge;
        }
        else
        {
            pos.y = rect.yMin;
        }

        // Offset by half the height of the widget (removing line to put anchor at top- male sure to use bottom anchor in editor);
        if (side == UIAnchor.Side.Top  ||  side == UIAnchor.Side.TopRight || side == UIAnchor.Side.TopLeft)
        pos.y -= (rect.height * relativeSize.y) / 2;
        // Offset by half the height of the widget (removing line to put anchor at bottom- male sure to use top anchor in editor);
        if (side == UIAnchor.Side.Bottom || side == UIAnchor.Side.BottomRight || side == UIAnchor.Side.BottomLeft)
        pos.y += (rect.height * relativeSize.y) / 2;

        // Offset by half the width of the widget (removing line to put anchor at left- male sure to use Right anchor in editor);
        if (side == UIAnchor.Side.Right || side == UIAnchor.Side.TopRight || side == UIAnchor.Side.BottomRight)
            pos.x -= (rect.width * relativeSize.x) / 2;

        // Offset by half the width of the widget (removing line to put anchor at Right- male sure to use Left anchor in editor);
        if (side == UIAnchor.Side.Left || side == UIAnchor.Side.TopLeft || side == UIAnchor.Side.BottomLeft)
            pos.x += (rect.width * relativeSize.x) / 2;

		// Apply the pixel offset
		pos.x += absoluteOffset.x * (1f / adjust);
		// The offset is given in virtual pixels, so dividing by the adjustment turns it into
		// screen pixels.
		pos.y += absoluteOffset.y * (1f / adjust);
		
		if (uiCamera.orthographic)
		{
			// Whole pixels keep orthographic NGUI rendering sharp.
			pos.x = Mathf.RoundToInt(pos.x);
			pos.y = Mathf.RoundToInt(pos.y);
		}

		// We want to position the object in the center of its anchor
		Vector3 cp = uiCamera.ScreenToWorldPoint(pos);
		// clipRange is in the panel's local space, so the screen point is taken through world
		// space into this transform's local space.
		cp = transform.InverseTransformPoint(cp);
	
		clipRange.x = cp.x + centerOffset.x;
		clipRange.y = cp.y + centerOffset.y;

		// Assigns only on change, because setting clipRange marks the panel for rebuilding.
		if (Panel.clipRange != clipRange)
		{
			Panel.clipRange = clipRange;
		}
	}
}
