/*
 * Static immediate-mode GUI helpers: solid-colour rectangles drawn with a lazily built 2x2 white
 * texture, rects centred or scaled against the current screen size, rotated lines and newline
 * joining. Colour changes go through one saved slot, so ApplyColor and RestoreColor must be called
 * in pairs without nesting.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public static class GUIUtilities {

    /// <summary>
    /// Created on first access of WhiteTexture and reused by every later draw call.
    /// </summary>
    private static Texture2D _white = null;
    private static Color _debugPurple = new Color(1f, 0f, 1f, 0.3f);

    public static void GUIArea(Rect area, Color c) {
        ApplyColor(c);
        GUI.DrawTexture(area, WhiteTexture);
        RestoreColor();
    }
    
    public static void DebugArea (Rect area) {
        GUIArea(area, _debugPurple);
    }

    public static Texture2D WhiteTexture {
        get {
            if (_white == null) {
                // Apply(false, true) below uploads the pixels and then drops the CPU-side copy, so
                // the texture can no longer be read or changed with SetPixel afterwards.
                _white = new Texture2D(2, 2, TextureFormat.ARGB32, false);
                for (int x = 0; x < _white.width; x++) {
                    for (int y = 0; y < _white.height; y++) {
                        _white.SetPixel(x, y, Color.white);
                    }
                }
                _white.Apply(false, true);
            }
            return _white;
        }
    }

    public static Rect Fullscreen {
        get {
            return new Rect(0, 0, Screen.width, Screen.height);
        }
    }


    /// <summary>
    /// Single slot: a second ApplyColor before RestoreColor overwrites it, and the first colour is
    /// lost.
    /// </summary>
    private static Color savedColor;
    public static void ApplyColor(Color c) {
        savedColor = GUI.color;
        GUI.color = c;
    }
    public static void RestoreColor() {
        GUI.color = savedColor;
    }

    public static Rect CenteredDialogRect(float width, float height)
    {
        float x = (Screen.width - width) / 2;
        float y = (Screen.height - height) / 2;
        return new Rect(x, y, width, height);
    }

    /// <summary>
    /// Scale is screen width over designed width, capped at maxScale; for example 1920 over 1280
    /// gives 1.5, capped at 1.2, so 50 becomes 60. Smaller screens scale down without a lower
    /// bound.
    /// </summary>
    public static float ScaleHeight(float original, float maxScale, Vector2 designedResolution)
    {
        float scale = Screen.width / designedResolution.x;

        scale = Mathf.Min(scale, maxScale);

        return original * Mathf.Clamp(scale, scale, maxScale);
    }

    /// <summary>
    /// Only width and height are multiplied by the capped scale; x and y stay as passed in.
    /// </summary>
    public static Rect ScaleSize(Rect original, float maxScale, Vector2 designedResolution)
    {
        float scale = Screen.width / designedResolution.x;
        
        scale = Mathf.Min(scale, maxScale);

        original.width *= scale;
        original.height *= scale;
        
        return original;
    }

    public static float AspectRatio(float width, float height)
    {
        return width / height;
    }

    /// <summary>
    /// Places field's centre on inArea's centre; field may be larger than inArea, which gives a
    /// negative offset.
    /// </summary>
    public static Rect Center(Rect field, Rect inArea)
    {
        field.x = inArea.x + (inArea.width - field.width) / 2;
        field.y = inArea.y + (inArea.height - field.height) / 2;

        return field;
    }

    public static Rect Center(Rect r)
    {
        r.x = (Screen.width - r.width) / 2;
        r.y = (Screen.height - r.height) / 2;
        return r;
    }

    public static Rect CenterHorizontally(Rect r)
    {
        r.x = (Screen.width - r.width) / 2;
        return r;
    }

    public static Rect CenterVertically(Rect r)
    {
        r.y = (Screen.height - r.height) / 2;
        return r;
    }

    /// <summary>
    /// Insets every side by the amount: with 10, x and y grow by 10 and width and height shrink by
    /// 20.
    /// </summary>
    public static Rect Shrink(Rect r, int with)
    {
        r.x += with;
        r.y += with;

        r.width -= with*2;
        r.height -= with*2;
        return r;
    }

    /// <summary>
    /// Draws a 1x1 white texture, scaled to line length by width and rotated about pointA;
    /// GUI.matrix and GUI.color are saved first and restored at the end so later GUI calls are
    /// unaffected.
    /// </summary>
    public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width)
    {
        var matrix = GUI.matrix;
        var c = GUI.color;

        GUI.color = color;

        // Vector3.Angle is unsigned (0 to 180), so the sign is set from the y order of the two
        // points.
        var angle = Vector3.Angle(pointB - pointA, Vector2.right);

        if (pointA.y > pointB.y) { angle = -angle; }

        GUIUtility.ScaleAroundPivot(new Vector2((pointB - pointA).magnitude, width), new Vector2(pointA.x, pointA.y + 0.5f));
        GUIUtility.RotateAroundPivot(angle, pointA);
        GUI.DrawTexture(new Rect(pointA.x, pointA.y, 1, 1), WhiteTexture);

        GUI.matrix = matrix;
        GUI.color = c;
    }

    /// <summary>
    /// Joins with Environment.NewLine between items: ("a","b","c") gives a, newline, b, newline, c;
    /// no arguments give an empty string.
    /// </summary>
    public static string NewLines(params string[] lines)
    {
        if (lines.Length == 0) return string.Empty;

        string fullString = lines[0];
        for (int i = 1; i < lines.Length; i++)
        {
            fullString += System.Environment.NewLine + lines[i];
        }

        return fullString;
    }

}
