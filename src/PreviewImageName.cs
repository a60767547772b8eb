/// <summary>
/// Names the two preview images, Level1 and Level2.
/// </summary>
public enum PreviewImageName
{
	Level1,
	Level2
}
