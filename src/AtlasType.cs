/// <summary>
/// Two atlas kinds, SD and HD, that code can choose between.
/// </summary>
public enum AtlasType
{
	SD,
	HD
}
