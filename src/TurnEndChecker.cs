using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the end of a turn step by step (TurnEndEvent.cs): wait for every action to end, drop the
/// dead from the turn list, counterattack, rest or act again, then close the turn. Init at the
/// start of each turn; Process once a frame.
/// </summary>
public class TurnEndChecker
{
	// 한 턴에 반격은 한 번
	public bool m_checkerCounter;
	// 한 단계가 끝나면 처음부터 다시 (반격의 마무리를 위해)
	public bool m_reset;

	List<TurnEndBase> m_eventList = new List<TurnEndBase>();
	int m_eventIndex;
	bool m_startEvent;

	// 쉬는 동안 쓰는 회복 스킬이 끝나기를 기다린다
	TurnEndBase m_recoveryWait = new UnitActionEnd();
	bool m_useRecoverySkill;

	public TurnEndChecker()
	{
		m_eventList.Add(new UnitActionEnd());
		m_eventList.Add(new TurnListDeadEffect());
		m_eventList.Add(new CheckCounter());
		m_eventList.Add(new CheckReaction());
		m_eventList.Add(new PrefareTurnEnd());
		m_eventList.Add(new TurnListEndEffectEnd());
		m_eventList.Add(new EndTurn());

		for (int i = 0; i < m_eventList.Count; i++)
		{
			m_eventList[i].Init(this);
		}
		m_recoveryWait.Init(this);
	}

	public void Init()
	{
		m_checkerCounter = false;
		m_useRecoverySkill = false;
		Restart();
	}

	void Restart()
	{
		m_reset = false;
		m_eventIndex = 0;
		m_startEvent = false;
		for (int i = 0; i < m_eventList.Count; i++)
		{
			m_eventList[i].Reset();
		}
	}

	public void Process()
	{
		if (m_eventIndex >= m_eventList.Count)
		{
			return;
		}

		// The rest step stays open while the recovery skill plays; the steps after it follow.
		if (m_useRecoverySkill)
		{
			m_recoveryWait.ProcessEvent();
			if (m_recoveryWait.IsCompleteEvent() == false)
			{
				return;
			}
			m_useRecoverySkill = false;
			m_eventIndex++;
			m_startEvent = false;
			return;
		}

		TurnEndBase turnEnd = m_eventList[m_eventIndex];
		if (m_startEvent == false)
		{
			m_startEvent = true;
			turnEnd.Start();

			// Start may have begun the sequence again (an extra action) or a recovery skill.
			if (m_startEvent == false || m_useRecoverySkill)
			{
				return;
			}
		}

		turnEnd.ProcessEvent();
		if (turnEnd.IsCompleteEvent() == false)
		{
			return;
		}

		if (m_reset)
		{
			Restart();
			return;
		}
		m_eventIndex++;
		m_startEvent = false;
	}

	public void UseRecoverySkill()
	{
		m_useRecoverySkill = true;
		m_recoveryWait.Reset();
		m_recoveryWait.Start();
	}

	/// <summary>
	/// A cheat killed units outside the normal flow; the end of the turn is checked again from
	/// the start so their deaths are handled.
	/// </summary>
	public void ClickCheat()
	{
		Restart();
	}
}
