/*
 * Shows one skill's name on its button, and shows the cool time only when IsEnableSkillCoolTime is
 * false. BattleSkill passes this object to BattleInfoPanel.
 */
using UnityEngine;

public class SkillButtonInfo : MonoBehaviour
{
	public SkillInfo m_skillInfo;
	public SelectCustomButton m_button;
	public CustomLabel m_coolTimeLabel;

	public void SetSkillInfo(SkillInfo info)
	{
		m_button.m_text.SetText(info.GetSkillScript()._skillName);
		
		if (!info.IsEnableSkillCoolTime())
		{
			m_coolTimeLabel.SetTextArgument("{0}", info.GetCoolTime());
		}
		else
		{
			m_coolTimeLabel.SetText(string.Empty);
		}

		m_skillInfo = info;
	}

	void BattleSkill()
	{
		BattleInfoPanel.Instance.ClickSkillButton(this);
	}
}
