/// <summary>
/// One status of a rune and its level.
/// </summary>
[System.Serializable]
public class EnhanceRuneStatusData
{
	public EnhanceStatusIndex _status = EnhanceStatusIndex.None;
	public int _level;
}
