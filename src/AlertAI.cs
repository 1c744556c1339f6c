using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stands guard without moving. An enemy inside the alert range raises AlertStart for everyone;
/// on AlertStart every alert unit drops back to its reset AI. The range starts at random up to the
/// basic attack's reach and then swings between 4 and 7 each turn unless m_changeRange is off.
/// </summary>
public class AlertAI : BaseAI
{
	protected GameObject m_alertEffect;
	protected int m_alertRange;
	protected bool m_changeRange;
	protected List<Tile> m_alertTileList = new List<Tile>();

	bool m_rangeUp;

	public override void SetOwner(Unit owner)
	{
		m_owner = owner;
		m_move = 0;

		int maxAlertRange = m_owner.unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Attack).GetSkillLevelData()._rangeSize.GetLongestSize();
		m_alertRange = ChanceManager.Instance.GetAlertRange(maxAlertRange);
		m_changeRange = true;

		m_alertEffect = m_owner.PlayEffect("BorderAlert");
	}

	public override void EndTurn()
	{
		base.EndTurn();

		if (!m_changeRange)
			return;

		if (m_rangeUp)
		{
			m_alertRange++;
			if (m_alertRange >= 7)
				m_rangeUp = false;
		}
		else
		{
			m_alertRange--;
			if (m_alertRange <= 4)
				m_rangeUp = true;
		}
	}

	public override void ProcessThinking()
	{
		SkillInfo skillInfo = GetSkillInfo();
		if (skillInfo == null)
		{
			m_checkScoreComplete = true;
			return;
		}

		m_alertTileList.Clear();
		TileManager.Instance.pathFinding.CollectTileListByRange(m_alertTileList, m_owner.GetCurrTile(), null, m_alertRange);
		for (int i = 0; i < m_alertTileList.Count; i++)
		{
			if (m_alertTileList[i].GetUseUnit() == null)
				continue;

			if (m_owner.IsSameTeam(m_alertTileList[i].GetUseUnit()))
				continue;

			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.AlertStart, m_owner.id);
			return;
		}

		//적이 없으면 제자리에서 경계를 유지한다
		m_checkScoreComplete = true;
	}

	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		// An AI already replaced may still hear the message before it is destroyed.
		if (msg != ActionEventMessage.AlertStart || m_owner.GetAi() != this)
			return;

		Destroy(m_alertEffect);
		m_owner.ResetAI();

		// Only the unit that raised the alert acts at once, with its new AI.
		if (paramList != null && paramList.Length != 0 && (int)paramList[0] == m_owner.id)
			m_owner.GetAi().StartTurn();
	}

	public override bool IsAlertAI()
	{
		return true;
	}

	public int GetAlertRange()
	{
		return m_alertRange;
	}
}
