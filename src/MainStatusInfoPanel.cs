using UnityEngine;

/// <summary>
/// Health, mana, attacks and defences of a team unit, at its level or at the next level.
/// </summary>
public class MainStatusInfoPanel : MonoBehaviour
{
	// MaxHealthPoint to MagicalDefence, in StatusIndex order.
	public CustomLabel[] m_statLabel = new CustomLabel[6];

	public void SetStat(int unitIndex)
	{
		UnitSaveData data = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);
		ShowStat(Util.CalcStatus(null, TeamIndex.PLAYER, unitIndex, data.level, data.grade));
	}

	public void SetNextStat(int unitIndex)
	{
		UnitSaveData data = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);
		ShowStat(Util.CalcStatus(null, TeamIndex.PLAYER, unitIndex, data.level + 1, data.grade));
	}

	void ShowStat(UnitStatus status)
	{
		for (int i = 0; i < m_statLabel.Length; ++i)
		{
			m_statLabel[i].SetTextArgument("{0}", Util.Lower(status.GetStatusValue(StatusIndex.MaxHealthPoint + i)));
		}
	}
}
