/*
 * Sets an NGUI panel's clipping mode and clip size at start, and again half a second after the
 * screen orientation changes or updateNow is set. With SizeIsFullscreen the size comes from the
 * first UIRoot's active height and the camera aspect.
 */
using UnityEngine;

public class SetPanelClipping : MonoBehaviour
{
  public UIPanel Panel;
  public UIDrawCall.Clipping Clipping;
  public Vector2 Center;
  public Vector2 Size;
  public bool SizeIsFullscreen;
  public bool updateNow;
  private ScreenOrientation _orientation;
  
  private void Start()
  {
    this.UpdateClipping();
  }
  
  private void LateUpdate()
  {
    if (this._orientation == Screen.orientation && !this.updateNow)
      return;
    this._orientation = Screen.orientation;
    this.updateNow = false;
    
    // The 0.5 s delay lets the new orientation settle before the size is read.
    this.Invoke("UpdateClipping", 0.5f);
  }
  
  private void UpdateClipping()
  {
    if (this.Panel == null)
      this.Panel = this.GetComponent<UIPanel>();
    this.Panel.clipping = this.Clipping;
    Vector2 size = this.Size;
    if (this.SizeIsFullscreen)
    {
      // E.g. an active height of 768 at a 16:9 aspect gives a width of about 1365.3.
      size.y = UIRoot.list[0].activeHeight;
      size.x = size.y * UICamera.mainCamera.aspect;
    }
    Vector4 clipRange = Vector4.zero;
    if (size.x < 0f)
      size.x = 0.0f;
    if (size.y < 0f)
      size.y = 0.0f;
    // Keeps the panel's current clip center and replaces only width and height.
    clipRange.x = this.Panel.clipRange.x;
    clipRange.y = this.Panel.clipRange.y;
    clipRange.z = size.x;
    clipRange.w = size.y;
    this.Panel.clipRange = clipRange;
  }
}
