 
/// <summary>
/// Serializable record of one skill slot's skill index and level.
/// </summary>
[System.Serializable]
public class SkillSaveData {
    public SkillSlotIndex _slotIndex = SkillSlotIndex.Start;
    public int _skillIndex = 0;
    public int _level = 0;
}
