/// <summary>
/// Stores a platform can report; PlayStore is the only one.
/// </summary>
public enum Store
{
	PlayStore
}
