/*
 * Each LateUpdate, maps two corner transforms through the source camera to screen space and fits
 * this camera's viewport and orthographic size to them.
 */
using UnityEngine;

/// <summary>
/// Attach this script to every camera that's used to draw viewport'ed content.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start()
    {
        mCam = GetComponent<Camera>();
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 topLeft = sourceCamera.WorldToScreenPoint(this.topLeft.position);
            Vector3 bottomRight = sourceCamera.WorldToScreenPoint(this.bottomRight.position);

            // On a 1000-pixel-tall screen, a bottom corner at y 200 and a top corner at 600 give
            // rect y 0.2 and height 0.4.
            Rect rect = new Rect(
                topLeft.x / Screen.width,
                bottomRight.y / Screen.height,
                (bottomRight.x - topLeft.x) / Screen.width,
                (topLeft.y - bottomRight.y) / Screen.height);

            // With fullSize 1, that height of 0.4 gives an orthographic size of 0.4.
            float size = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
