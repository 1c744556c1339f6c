/*
 * Holds the owning unit idle until an enemy appears within 3 tiles, the unit is damaged, or an
 * AlertStart message arrives. It then wakes the unit and nearby allies. FindEnemy resets the
 * owner's AI, removes the sight effect and passes the wake-up to same-team units in range: sight
 * AIs run their own FindEnemy, and sleep AIs run AwakeAI. Until then, ProcessThinking scores only
 * staying on the current tile.
 */
using UnityEngine;
using System.Collections.Generic;

public class SightAI : BaseAI
{
    protected GameObject m_sightEffect;
    protected int m_sightRange;
    /// <summary>
    /// Shared with subclasses and cleared before each scan, so tiles from an earlier scan never
    /// carry over.
    /// </summary>
    protected List<Tile> m_serchEnemy = new List<Tile>();

    public SightAI()
    {

    }

    public override void SetOwner(Unit owner)
    {
        m_owner = owner;
        m_sightRange = 3;

        // The effect object is kept so FindEnemy can destroy it when the unit wakes.
        m_sightEffect = m_owner.PlayEffect("Sight");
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

            FindEnemy();
            m_owner.GetAi().StartTurn();

            return;
        }

        //주변에 적이 없으면 경로를 찾는다
        m_move = 3;
        // With no enemy near, the skill range is reset and StayCurrTile at 30 is the only check.
        m_range.Reset();

        AIManager.Instance.CheckStart(skillInfo, AIAgroIndex.LowHP, false);

        AIManager.Instance.AddTileCheck(AITileCheckIndex.StayCurrTile, 30);

        AIManager.Instance.CheckEnd();
    }

    public override void SetDamage(int damage, Unit attacker)
    {
        FindEnemy();
    }

    public int GetSightRange()
    {
        return m_sightRange;
    }

    public override bool IsSightAI()
    {
        return true;
    }

    public void FindEnemy()
    {
        m_readyAI = true;
        m_owner.ResetAI();
        GameObject.Destroy(m_sightEffect);

        m_serchEnemy.Clear();
        TileManager.Instance.pathFinding.CollectTileListByRange(m_serchEnemy, m_owner.GetCurrTile(), null, 3);
        for (int i = 0; i < m_serchEnemy.Count; i++)
        {
            Unit tempUnit = m_serchEnemy[i].GetUseUnit();
            if (tempUnit == null)
            {
                continue;
            }

            if (tempUnit.GetAi() == null)
            {
                continue;
            }

            // Only allies get past this point; empty tiles and units with no AI were skipped
            // above.
            if (!m_owner.IsSameTeam(tempUnit))
            {
                continue;
            }

            // A sight ally repeats this whole method from its own tile, so the wake-up chains
            // across allies standing within 3 tiles of one another.
            if (tempUnit.GetAi().IsSightAI())
            {
                SightAI tempAI = (SightAI)tempUnit.GetAi();
                tempAI.FindEnemy();
            }

            else if (tempUnit.GetAi().IsSleepAI())
            {
                SleepAI otherAI = (SleepAI)tempUnit.GetAi();
                otherAI.AwakeAI();
            }
        }
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        switch (msg)
        {
            case ActionEventMessage.AlertStart:
                {
                    FindEnemy();
                    break;
                }
        }
    }

}
