/// <summary>
/// One grade (1 to 6) of a unit in the unit table: rune enhance slots, select-skill slots and the
/// skill index of each SkillSlotIndex slot (0 means empty).
/// </summary>
public class UnitGradeScript
{
	public int		_enhanceNum;
	public int		_numSkillSlot;
	public int[]	_skillIndex		= new int[(int)SkillSlotIndex.Max];
}
