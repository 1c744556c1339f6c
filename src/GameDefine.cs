/// <summary>
/// Game-wide constants.
/// </summary>
public class GameDefine
{
	// Values kept in percent are multiplied by this: 30 * PERCENT is 0.3.
	public const float PERCENT = 0.01f;
}
