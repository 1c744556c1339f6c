/*
 * Confirmation dialog for learning a skill. OpenPanel keeps the callback, unit, skill and slot,
 * and shows the skill at level 1 with the skill book item it uses. YesButton learns the skill,
 * uses one book, plays a sound and hands the new save data to the callback before closing.
 */
using UnityEngine;

public class LearnSkillConfirmPanel : GuiPanel
{
	private DelegateSkillLearn m_skillLearn;
	private int m_unitIndex;
	private int m_skillIndex;
	private int m_skillBookItemIndex;
	private SkillSlotIndex m_slotIndex;
	public DetailSkillInfo m_skillInfo;
	public ItemIcon m_skillBookIcon;
	
	public void OpenPanel(DelegateSkillLearn skillStrengthen, int unitIndex, int skillIndex, SkillSlotIndex slotIndex)
	{
		ShowPanel();
		m_skillLearn = skillStrengthen;
		m_unitIndex = unitIndex;
		m_skillIndex = skillIndex;
		m_slotIndex = slotIndex;
		
		m_skillInfo.SetSkillInfo(skillIndex, 1);

		// The book item is derived from the skill and kept so YesButton spends the same item that
		// the icon showed.
		m_skillBookItemIndex = Util.GetItemIndexBySkillIndex(skillIndex);
		m_skillBookIcon.SetIcon(m_skillBookItemIndex, 1);
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
		m_skillLearn = null;
		m_unitIndex = 0;
		m_skillIndex = 0;
		m_slotIndex = SkillSlotIndex.Attack;
	}
	
	public void YesButton()
	{
		SkillSaveData saveData = UserInfo.Instance.teamData.LearnSkill(m_unitIndex, m_slotIndex, m_skillIndex);
		UserInfo.Instance.invenData.UseItem(m_skillBookItemIndex, 1);
		SoundManager.Instance.PlayActionSound("LevelUp");
		// The callback runs before ClosePanel because ClosePanel sets m_skillLearn to null.
		m_skillLearn(saveData);
		
		ClosePanel();
	}
	
	public void NoButton()
	{
		ClosePanel();
	}
}
