/*
 * Each frame sets the widget's alpha to overrideAlpha when overrride is set, else to alpha.
 */
using UnityEngine;

public class WidgetAlpha : MonoBehaviour 
{
	public UIWidget widget;
	public bool overrride = false;
	public float alpha = 1f;
	public float overrideAlpha = 1f;
	
	void Update()
	{
		widget.alpha = overrride ? overrideAlpha : alpha;
	}
}
