/// <summary>
/// Myst suppression slots and endless training progress, saved under "DungeonSaveData" by DungeonData.
/// </summary>
[System.Serializable]
public class MystDungeonSaveData
{
	// 0 marks an empty slot.
	public int[] _mystStageList;
	public int _currNumMyst;
	public int _maxNumMyst;
	public TimeData _lastMystSuppressionTime;
	public int _endlessTrainingIndex;
	public bool _enableEndlessTrainingReset;
}
