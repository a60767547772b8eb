/*
 * Describes one atlas sprite by index, name, UV rectangle and original pixel size.
 */
using System;
using UnityEngine;

[Serializable]
public class SpriteInfo
{
    public int IndexInAtlas = -1;
    public string Name = string.Empty;
    public Rect UV = new Rect();
    public int OriginalWidth = -1;
    public int OriginalHeight = -1;

    public bool IsEqualTo(SpriteInfo si)
    {
        // Matches only when all five fields agree, UV rectangles included; a null si throws.
        return si.IndexInAtlas == IndexInAtlas &&
               si.Name == Name &&
               si.OriginalHeight == OriginalHeight &&
               si.OriginalWidth == OriginalWidth &&
               si.UV == UV;
    }

    public override string ToString()
    {
        return Name + " index=" + IndexInAtlas + " uv=" + UV + " " + OriginalWidth + "x" + OriginalHeight;
    }
}
