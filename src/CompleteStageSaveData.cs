/// <summary>
/// Serializable stage save records: each stage holds five per-difficulty entries, each tracking max
/// score, clear count and whether the clear reward was received.
/// </summary>
[System.Serializable]
public class CompleteStageSaveData {
    public bool _enableRandom = false;
    public int _stageIndex = 0;
    public StageDifficultSaveData[] _difficultData = new StageDifficultSaveData[5];
}

[System.Serializable]
public class StageDifficultSaveData {
    public int _maxScore = 0;
    public bool _recieveClearReward = false;
    public int _clearNum = 0;
}
