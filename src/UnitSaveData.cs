/// <summary>
/// One team mate or player character, saved under "UnitSaveData_{unitIndex}" by TeamData.
/// </summary>
[System.Serializable]
public class UnitSaveData
{
	/// <summary>
	/// Saved fields whose values come from unshown code; the properties below read them, and only
	/// exp can also be written through one.
	/// </summary>
	public int _unitIndex;
	public string _name;
	public int _exp;
	public int _level;
	public int _grade;
	public int _maxGrade;
	public int _currStamina;
	public int _maxStamina;
	/// <summary>
	/// Kept as TimeData with the stamina counts, so stamina is stored as a current and maximum plus
	/// a time, not as one number.
	/// </summary>
	public TimeData _lastStaminaTime;
	public int _currHp;
	public int _maxHp;
	public int _selectSkillnum;
	public int _numBattle;
	public int _numVictory;
	public int _numLose;
	public int _connectionPoint;
	public int _numCompleteArbeit;
	public int _numEnhance;
	public TimeData _remainJoinTime;
	public int _numGiveupArbeit;
	public int _numLearnSkill;
	public int _numStrengthenSkill;
	public EnhanceSkillList _enhanceSkillList = new EnhanceSkillList();
	/// <summary>
	/// One element per SkillSlotIndex slot, indexed by the slot's int value, the same layout as
	/// UnitGradeScript._skillIndex, so the length follows SkillSlotIndex.Max.
	/// </summary>
	public SkillSaveData[] _skillListInfo = new SkillSaveData[(int)SkillSlotIndex.Max];

	/// <summary>
	/// Read-only views of the fields, except exp, which also has a setter; _name, _maxHp and the
	/// battle, enhance and skill counters have no property, so code outside reaches them only
	/// through the public fields.
	/// </summary>
	public int unitIndex { get { return _unitIndex; } }
	public int exp { get { return _exp; } set { _exp = value; } }
	public int level { get { return _level; } }
	public int grade { get { return _grade; } }
	public int maxGrade { get { return _maxGrade; } }
	public int currStamina { get { return _currStamina; } }
	public int maxStamina { get { return _maxStamina; } }
	public TimeData lastStaminaTime { get { return _lastStaminaTime; } }
	public int currHp { get { return _currHp; } }
	public int selectSkillNum { get { return _selectSkillnum; } }
	public int numCompleteArbeit { get { return _numCompleteArbeit; } }
	public int numGiveupArbeit { get { return _numGiveupArbeit; } }
	public EnhanceSkillList enhanceSkillList { get { return _enhanceSkillList; } }
	public SkillSaveData[] skillListInfo { get { return _skillListInfo; } }
}
