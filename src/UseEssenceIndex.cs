/// <summary>
/// Essence uses: None (0), UseDamage (1) and Max (2).
/// </summary>
public enum UseEssenceIndex
{
	None,

	UseDamage,

	Max,
}
