/*
 * Shows one skill slot as a button. SetInfo stores the slot's group, slot and skill, then Refresh
 * paints it gray and empty for skill 0 or green with the skill's name. A click is sent to the
 * SkillPanel handler that matches the current group, passing the slot.
 */
using UnityEngine;

public class SkillList : MonoBehaviour 
{
	public int skillIndex {get;set;}
	private SkillSlotIndex	m_slotIndexIndex;
	private ButtonGroupIndex	m_buttonGroupIndex;
	public SelectCustomButton m_selectButton;

	public UISprite m_activeSprite;

	public void SetInfo(ButtonGroupIndex index, SkillSlotIndex slotIndex, int _skillIndex )
	{
		m_buttonGroupIndex = index;
		m_slotIndexIndex = slotIndex;

		skillIndex = _skillIndex;

		Refresh();
	}

	public void Refresh()
	{
		// Skill index 0 marks an empty slot, and that slot is forced into the ActiveNotHave group
		// so its click goes to ClickActiveNotHave; a nonzero index leaves the group as it was set.
		if( skillIndex == 0 )
		{
			m_selectButton.m_background.spriteName = "ButtonNormalGray";
			m_selectButton.m_text.SetText(string.Empty);
			m_activeSprite.gameObject.SetActive( true );

			m_buttonGroupIndex = ButtonGroupIndex.ActiveNotHave;
		}
		else
		{
			m_selectButton.m_background.spriteName = "ButtonNormalGreen";
			m_selectButton.m_text.SetText(ScriptManager.Instance.GetSkillScript( skillIndex )._skillName );

			m_activeSprite.gameObject.SetActive( false );
		}
	}

	void SkillListButton()
	{
		switch( m_buttonGroupIndex )
		{
		case ButtonGroupIndex.BelongSkill:
			SkillPanel.Instance.ClickBelongSkillList( m_slotIndexIndex );
			break;

		case ButtonGroupIndex.SelectSkill:
			SkillPanel.Instance.ClickSelectSkillList( m_slotIndexIndex );
			break;

		case ButtonGroupIndex.ActiveNotHave:
			SkillPanel.Instance.ClickActiveNotHave( m_slotIndexIndex );
			break;
		}
	}

	public void ShowSelect( bool show )
	{
		m_selectButton.ShowSelect( show );
	}

	public ButtonGroupIndex GetGroupIndex()
	{
		return m_buttonGroupIndex;
	}

	public SkillSlotIndex GetSlotIndex()
	{
		return m_slotIndexIndex;
	}

	public void LearnSkill( SkillSaveData info )
	{
		// This only updates the index and moves the slot to SelectSkill; the button keeps its old
		// look until Refresh is called.
		skillIndex = info._skillIndex;
		m_buttonGroupIndex = ButtonGroupIndex.SelectSkill;
	}
}
