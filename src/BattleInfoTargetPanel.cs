using UnityEngine;

/// <summary>
/// The target part of the battle HUD: the tapped unit's state and, when the turn unit's skill can
/// reach it, the skill and the damage it would do.
/// </summary>
public class BattleInfoTargetPanel : GuiPanel
{
	Unit m_target;
	SkillInfo m_skillInfo;

	public CustomLabel m_targetNameLabel;

	public CustomLabel m_targetHpLabel;
	public UISlider m_targetHpSlider;

	public CustomLabel m_targetMpLabel;
	public UISlider m_targetMpSlider;

	public StatInfoGrid m_targetGrid;

	public GameObject m_skillObject;
	public CustomLabel m_skillNameLabel;
	public CustomLabel m_damageLabel;

	public override void Awake()
	{
		base.Awake();
		// Opened on every tap of the map, so it never blocks the buttons.
		m_noBlockButton = false;
	}

	public void OpenPanel(Unit target, SkillInfo skillInfo)
	{
		ShowPanel();

		m_target = target;
		m_skillInfo = skillInfo;
		RefreshTarget();
	}

	public void RefreshTarget()
	{
		if (m_target == null || m_target.unitStatus == null || !gameObject.activeSelf)
		{
			return;
		}

		UnitStatus status = m_target.unitStatus;
		float maxHp = status.GetStatusValue(StatusIndex.MaxHealthPoint);
		float maxMp = status.GetStatusValue(StatusIndex.MaxManaPoint);

		m_targetNameLabel.SetTextArgument("lv {0} {1}", status._unitLevel, m_target.GetName());
		m_targetHpLabel.SetTextArgument("{0} / {1}", Util.Lower(status._currHp), Util.Lower(maxHp));
		m_targetHpSlider.value = status._currHp / maxHp;
		m_targetMpLabel.SetTextArgument("{0} / {1}", Util.Lower(status._currMp), Util.Lower(maxMp));
		m_targetMpSlider.value = status._currMp / maxMp;
		m_targetGrid.SetSmartStat(status, true);

		m_skillObject.SetActive(m_skillInfo != null);
		m_skillNameLabel.gameObject.SetActive(m_skillInfo != null);
		m_damageLabel.gameObject.SetActive(m_skillInfo != null);
		if (m_skillInfo == null)
		{
			return;
		}

		m_skillNameLabel.SetText(m_skillInfo.GetSkillName());
		// Only an attack is previewed: without realApply it rolls nothing and changes no one.
		if (m_skillInfo.IsTargetIsEnemy())
		{
			m_damageLabel.SetTextArgument("{0}", m_skillInfo.CalcSkill(m_target, false));
		}
		else
		{
			m_damageLabel.SetText(string.Empty);
		}
	}
}
