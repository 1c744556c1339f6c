/*
 * One row in a skill learning list. SetInfo stores the unit, skill, slot and count, then draws the
 * name and count and tints the title bar for passive skills. SkillLearn opens the shared
 * LearnSkillConfirmPanel with a callback that forwards the new skill save data to SkillPanel.
 */
using UnityEngine;

public class SkillLearnList : MonoBehaviour
{
	private int m_unitIndex;
	private int m_num;
	public CustomLabel m_skillNameLabel;
	public CustomLabel m_numLabel;
	public UISprite m_alreadyLearnSprite;
	private SkillScript m_skillScript;
	private SkillSlotIndex m_slotIndex;

	public UISprite m_titleBarSprite;
	private DelegateSkillLearn m_skillLearn;

	public void SetInfo(int unitIndex, SkillScript skillScript, SkillSlotIndex slotIndex, int num)
	{
		m_unitIndex = unitIndex;
		m_skillScript = skillScript;
		m_slotIndex = slotIndex;
		m_num = num;
		Refresh();
		// The callback is bound to this row, so the confirmation panel reports back through it to
		// SkillPanel.
		m_skillLearn = new DelegateSkillLearn(SkillLearnComplete);
	}

	public void Refresh()
	{
		m_skillNameLabel.SetText(m_skillScript._skillName);
		m_numLabel.SetTextScriptArgument(m_num);

		if(m_skillScript._passiveSkill)
		{
			// The tint is only set for passive skills and is not reset here for other skills.
			m_titleBarSprite.color = new Color(0.3f, 0.7f, 0.9f);
		}
	}

	private void SkillLearn()
	{
		TownScene.Instance.m_learnSkillConfirmPanel.OpenPanel(m_skillLearn, m_unitIndex, m_skillScript._skillIndex, m_slotIndex);
	}

	private void SkillLearnComplete(SkillSaveData saveData)
	{
		SkillPanel.Instance.SkillLearnComplete(saveData);
	}

	public void AlreadyLearnSkill()
	{
		m_alreadyLearnSprite.gameObject.SetActive(true);
	}
}
