/*
 * Stores an atlas's material, base depth and sprite entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class SSEAtlas : MonoBehaviour
{
	public bool Compress = false;
	public string AssetFolder = string.Empty;
    public string AssetName = string.Empty;
    public int MaxSize = 2048;

	public Material Material;
	
	public int BaseDepth;	
		
	public List<SpriteInfo> SpriteInfos = new List<SpriteInfo>();

    void Start()
    {
    }

	public SpriteInfo GetSpriteInfo(string name)
	{
		// Returns the first entry whose name matches exactly, or null if none does.
		return SpriteInfos.Find(sprite => sprite.Name == name);
	}
}
