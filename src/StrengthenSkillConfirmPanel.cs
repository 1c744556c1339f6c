/*
 * Confirms raising one skill by a level. OpenPanel shows the slot's skill at its current and next
 * level, along with the gold and skill stone prices. YesButton takes those amounts, strengthens
 * the skill in save data and calls the caller's delegate before closing.
 */
using UnityEngine;

public class StrengthenSkillConfirmPanel : GuiPanel 
{
	DelegateSkillStrengthen m_skillStrangthen;

	int m_unitIndex;
	SkillSlotIndex m_slotIndex;

	public DetailSkillInfo m_prevSkillInfo;
	public DetailSkillInfo	m_afterSkillInfo;

	public ItemIcon m_goldIcon;			// 소모 골드
	public ItemIcon m_skillStoneIcon;	// 소모 스킬 재료

	public void OpenPanel( DelegateSkillStrengthen skillStrengthen, int unitIndex, SkillSlotIndex slotIndex, int goldPrice, int skillStonePrice )
	{
		ShowPanel();

		m_skillStrangthen = skillStrengthen;

		m_unitIndex = unitIndex;
		m_slotIndex = slotIndex;

		UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex( unitIndex );
		// The slot enum is used directly as the index into the unit's skill list.
		SkillSaveData currSkillSaveData = unitSaveData.skillListInfo[ (int)slotIndex ];

		m_prevSkillInfo.SetSkillInfo( currSkillSaveData._skillIndex, currSkillSaveData._level );
		m_afterSkillInfo.SetSkillInfo( currSkillSaveData._skillIndex, currSkillSaveData._level + 1 );

		// The prices are kept only in these icons, and YesButton reads them back from _itemNum.
		m_goldIcon.SetIcon( UserInfo.Instance.invenData.m_goldIndex, goldPrice, null );
		m_skillStoneIcon.SetIcon( UserInfo.Instance.invenData.m_skillStoneIndex, skillStonePrice, null );
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public void YesButton()
	{
		UserInfo.Instance.invenData.ChangeGold( -m_goldIcon._itemNum );
		UserInfo.Instance.invenData.UseItem( Util.ChangeFromItemNameToItemIndex( "SkillStone" ), m_skillStoneIcon._itemNum );
		UserInfo.Instance.teamData.StrengthenSkill( m_unitIndex, m_slotIndex );
		SoundManager.Instance.PlayActionSound( "LevelUp" );
		m_skillStrangthen();

		ClosePanel();
	}

	public void NoButton()
	{
		ClosePanel();
	}
}
