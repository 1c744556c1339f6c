/// <summary>
/// Text input box kinds, with None at 0 and no Max entry.
/// </summary>
public enum InputBoxIndex
{
	None,

	PlayerName,
	CompanyName,
}
