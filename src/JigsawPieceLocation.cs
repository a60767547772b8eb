/// <summary>
/// The two jigsaw piece locations: Left and Right.
/// </summary>
public enum JigsawPieceLocation
{
	Left,
	Right
}
