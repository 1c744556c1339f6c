/// <summary>
/// An open event dungeon: it closes once _durationTime has passed since _startTime.
/// </summary>
[System.Serializable]
public class EventDungeonSaveData
{
	public int _stageIndex;
	public TimeData _startTime;
	public TimeData _durationTime;
}
