/// <summary>
/// The player's own record, saved whole under "PlayerSaveData" by PlayerData.
/// </summary>
[System.Serializable]
public class PlayerSaveData
{
	public string _name = "Player";
	// AddPlayerExp keeps max action points at 20 plus the level cap.
	public int _maxPlayerLevel = 20;
	public int _maxActionPoint = 40;
	public TimeData _lastActionPointTime;

	public int _numBattle;
	public int _numVictory;
	public int _numLose;
	public int _numEnhance;
	public int _numLevelUpUnit;
	public int _numCombination;
	public int _numLearnSkill;
	public int _numRemoveSkill;
	public int _numStrengthenSkill;
	public int _numCompleteQuest;
	public int _numCleanupMyst;
	public int _numEndlessTraining;
	public int _numUseEventDungeon;
	public int _numCompleteArbeit;
	public int _numGiveupArbeit;
	public int _numEvolution;
	public int _numBuyShop;
}
