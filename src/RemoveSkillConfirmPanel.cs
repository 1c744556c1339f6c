/*
 * Confirmation dialog that keeps the unit and slot from OpenPanel, passes them to SkillPanel's
 * removal on yes, then closes and resets them to 0 and Attack.
 */
using UnityEngine;

public class RemoveSkillConfirmPanel : GuiPanel
{
	private int m_unitIndex;
	private SkillSlotIndex m_slotIndex;

	public void OpenPanel(int unitIndex, SkillSlotIndex slotIndex)
	{
		ShowPanel();
		m_unitIndex = unitIndex;
		m_slotIndex = slotIndex;
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
		m_unitIndex = 0;
		m_slotIndex = SkillSlotIndex.Attack;
	}

	public void YesButton()
	{
		SkillPanel.Instance.SkillRemoveOK(m_unitIndex, m_slotIndex);
		ClosePanel();
	}

	public void NoButton()
	{
		ClosePanel();
	}
}
