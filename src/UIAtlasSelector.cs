public static class UIAtlasSelector
{
	/// <summary>
	/// A slow device gets the SD atlas, every other device the HD one.
	/// </summary>
	public static AtlasType PickAtlasType
	{
		get { return Multiplatform.Current.IsSlowDevice ? AtlasType.SD : AtlasType.HD; }
	}
}
