using UnityEngine;

/// <summary>
/// Hp, mana and essence bar that the unit prefab carries above its model.
/// </summary>
public class UnitStatusBar : FFMonoBehaviour
{
	public Unit m_owner;

	public UISlider m_hpSlider;
	public UISlider m_mpSlider;
	public UILabel m_essenceLabel;

	public void Refresh()
	{
		m_hpSlider.value = m_owner.unitStatus._currHpPercent;
		m_mpSlider.value = m_owner.unitStatus._currMpPercent;
		m_essenceLabel.text = string.Format("{0}", m_owner.unitStatus._unitEssence);
	}
}
