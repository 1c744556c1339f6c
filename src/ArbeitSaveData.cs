/// <summary>
/// One part-time work slot. _unitIndex 0 marks an empty slot.
/// </summary>
[System.Serializable]
public class ArbeitSaveData
{
	/// <summary>
	/// Empty until SetArbeit names the slot.
	/// </summary>
	public string _name = string.Empty;
	public int _unitIndex;
	/// <summary>
	/// A new slot starts with gold as its asset.
	/// </summary>
	public bool _gold = true;
	public int _assetPerMinute;
	/// <summary>
	/// Taken from TimerManager when the work starts; only totalSeconds goes into the XML.
	/// </summary>
	public TimeData _startTime;
	public TimeData _recruitingTime;

	public int unitIndex { get { return _unitIndex; } }
	public bool gold { get { return _gold; } }
	public int assetPerMinute { get { return _assetPerMinute; } }
	public TimeData startTime { get { return _startTime; } }
	public TimeData recruitingTime { get { return _recruitingTime; } }
}
