/*
 * Each frame, including in edit mode, sets a label's line width to RelativeWidth times the width
 * of a reference rectangle. That rectangle is the camera's pixel rect when no panel is set, the
 * panel's clip area when the panel clips, or a screen-sized area scaled by the root's manualHeight
 * otherwise. With a panel, the label is also shifted left by half its line width, and any
 * BoxCollider is resized to match that width.
 */
using UnityEngine;


[ExecuteInEditMode]
public class UIStretchLabel : MonoBehaviour
{
	public Camera uiCamera;
	public UILabel Label;
	public UIPanel panelContainer;
	public float RelativeWidth = 1f;

	UIRoot mRoot;

	void Start ()
	{
		if (uiCamera == null)
		{
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
		
		if (Label == null)
		{
			Label = GetComponent<UILabel>();
		}
		
		mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
	}
    
    void Update ()
	{
		if (Label != null && uiCamera != null)
		{
			Rect rect;
			rect = new Rect();
			if (panelContainer != null)
			{
				if (panelContainer.clipping == UIDrawCall.Clipping.None)
				{
					// Half of manualHeight divided by screen height; manualHeight 720 on a
					// 1440-pixel-high screen gives 0.25, so a 2560-wide screen maps to xMin -640
					// and xMax 640.
					float pixelSizeAdjustment = mRoot != null ? (float)mRoot.manualHeight / (float)Screen.height * 0.5f : 0.5f;
					rect.xMin = -Screen.width * pixelSizeAdjustment;
					rect.yMin = -Screen.height * pixelSizeAdjustment;
					rect.xMax = -rect.xMin;
					rect.yMax = -rect.yMin;
				}
				else
				{
					Vector4 clipRange = panelContainer.clipRange;
					rect.x = clipRange.x - clipRange.z * 0.5f;
					rect.y = clipRange.y - clipRange.w * 0.5f;
					rect.width = clipRange.z;
					rect.height = clipRange.w;
				}
			}
			else
			{
				rect = uiCamera.pixelRect;
			}
			
			float width = RelativeWidth * rect.width;

			Label.lineWidth = Mathf.RoundToInt (width);
			
			if (panelContainer != null)
			{
				Vector3 localPos = Label.transform.localPosition;
				// Moving the label left by half its width centers it on the panel's origin.
				localPos.x = -(Label.lineWidth / 2f);
				Label.transform.localPosition = localPos;
			}
			
			BoxCollider col = GetComponent<BoxCollider>();
			
			if (col != null)
			{
				Vector3 bcColSize = col.size;
				// Dividing by the label's x scale converts the line width into the collider's
				// local units.
				bcColSize.x = Label.lineWidth / Label.transform.localScale.x;
				bcColSize.y = 9999;
				col.size = bcColSize;
				
				Vector3 bcColCenter = col.center;
				// Placing the center at half the size puts the collider's left edge at the label's
				// local origin.
				bcColCenter.x = col.size.x / 2f;
				col.center = bcColCenter;
			}
		}
	}
}
