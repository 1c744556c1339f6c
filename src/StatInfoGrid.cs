using UnityEngine;

/// <summary>
/// Short stat list of a unit in battle: attacks, defences, turn speed and move.
/// </summary>
public class StatInfoGrid : MonoBehaviour
{
	static readonly StatusIndex[] m_smartStat = new StatusIndex[]
	{
		StatusIndex.PhysicalAttack, StatusIndex.MagicalAttack,
		StatusIndex.PhysicalDefence, StatusIndex.MagicalDefence,
		StatusIndex.TurnSpeed, StatusIndex.Move,
	};

	public CustomLabel[] m_statLabel = new CustomLabel[6];

	/// <summary>
	/// With showBuff, a stat raised by buffs shows green and a lowered one red.
	/// </summary>
	public void SetSmartStat(UnitStatus status, bool showBuff)
	{
		for (int i = 0; i < m_smartStat.Length; ++i)
		{
			float value = status.GetStatusValue(m_smartStat[i]);
			// Turn speed rounds up and the others down, as in DetailStatList.
			int showValue = (m_smartStat[i] == StatusIndex.TurnSpeed) ? Util.Upper(value) : Util.Lower(value);
			m_statLabel[i].SetTextArgument("{0}", showValue);

			float buffValue = showBuff ? status.GetBuffStatus(m_smartStat[i]) : 0.0f;
			if (buffValue > 0.0f)
			{
				m_statLabel[i].color = Color.green;
			}
			else if (buffValue < 0.0f)
			{
				m_statLabel[i].color = Color.red;
			}
			else
			{
				m_statLabel[i].color = Color.white;
			}
		}
	}
}
