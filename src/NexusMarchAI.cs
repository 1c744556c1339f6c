/*
 * Keeps the owning unit marching and shows a panic effect until an enemy comes near or the unit is
 * disturbed. Each ProcessThinking scans tiles within 3 of the unit. An enemy there, damage, or an
 * AlertStart message resets the owner's AI and destroys the effect; in the scan case, StartTurn
 * then runs on the owner's AI. With no enemy in range, only the MarchNexus check is scored, with
 * three moves.
 */
using UnityEngine;
using System.Collections.Generic;

public class NexusMarchAI : BaseAI
{
    /// <summary>
    /// Created in SetOwner and destroyed on each path that leaves marching.
    /// </summary>
    private GameObject m_panicEffect;
    /// <summary>
    /// Reused for each scan and cleared before each one.
    /// </summary>
    List<Tile> m_serchEnemy = new List<Tile>();

    public NexusMarchAI()
    {

    }

    public override void SetOwner(Unit owner)
    {
        m_owner = owner;

        m_panicEffect = m_owner.PlayEffect("Panic");
    }

    public override void ProcessThinking()
    {
        SkillInfo skillInfo = GetSkillInfo();
        if (skillInfo == null)
        {
            m_checkScoreComplete = true;
            return;
        }

        m_serchEnemy.Clear();
        TileManager.Instance.pathFinding.CollectTileListByRange(m_serchEnemy, m_owner.GetCurrTile(), null, 3);
        for (int i = 0; i < m_serchEnemy.Count; i++)
        {
            Unit tempUnit = m_serchEnemy[i].GetUseUnit();
            if (tempUnit == null)
            {
                continue;
            }

            if (m_owner.IsSameTeam(tempUnit))
            {
                //자기팀이면 제외
                continue;
            }
			
			// ResetAI runs first so that GetAi below reads the owner's AI after the reset, and its
			// StartTurn runs in this same call.
			m_owner.ResetAI();
			GameObject.Destroy(m_panicEffect);
			m_owner.GetAi().StartTurn();

            return;
        }

        //주변에 적이 없으면 경로를 찾는다
        m_move = 3;
        AIManager.Instance.CheckStart(skillInfo, AIAgroIndex.LowHP, false);

        AIManager.Instance.AddTileCheck(AITileCheckIndex.MarchNexus, 30);

        AIManager.Instance.CheckEnd();
    }

    public override void SetDamage(int damage, Unit attacker)
    {
		m_owner.ResetAI();
		GameObject.Destroy(m_panicEffect);
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        switch (msg)
        {
            case ActionEventMessage.AlertStart:
                {
					m_owner.ResetAI();
					GameObject.Destroy(m_panicEffect);
                    break;
                }
        }
    }

    public override bool IsMarchAI()
    {
        return true;
    }
}
