/*
 * Awake loads the SD or HD texture picked by UIAtlasSelector.PickAtlasType into every listed
 * material; OnDestroy unloads the textures those materials hold at that point.
 */
using UnityEngine;

public class SSEAtlasSelector : MonoBehaviour
{
	public string HDAtlasResourcePath = string.Empty;
	public string SDAtlasResourcePath = string.Empty;
	public Material[] Materials;
	private Texture2D texture;

	void Awake()
	{
		string assetPath = UIAtlasSelector.PickAtlasType == AtlasType.SD ? SDAtlasResourcePath : HDAtlasResourcePath;

		texture = Resources.Load(assetPath, typeof(Texture2D)) as Texture2D;
		for(int i = 0; i < Materials.Length; i++)
		{
			// All materials share the one loaded texture.
			Materials[i].mainTexture = texture;
		}
	}

	void OnDestroy()
	{
		for(int i = 0; i < Materials.Length; i++)
		{
			Resources.UnloadAsset(Materials[i].mainTexture);
		}
	}
}
