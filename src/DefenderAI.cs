/*
 * Chooses Rest, Move or Battle for the owning unit and registers weighted tile checks with
 * AIManager for that choice. DicideAction stores the choice in m_actionIndex, based on health and
 * on whether a skill tile was found. ProcessThinking reads that field between CheckStart, always
 * with the LowHP aggro index, and CheckEnd.
 */
using UnityEngine;

public class DefenderAI : BaseAI
{
    public DefenderAI()
    {

    }

    public override void DicideAction(Tile bestSkillTile)
    {
        // Low health outranks everything else. A value of 0.19 picks Rest even with a target tile
        // in reach, while exactly 0.2 falls through to the null check.
        if (m_owner.unitStatus._currHpPercent < 0.2f)
        {
            m_actionIndex = AIActionCheckIndex.Rest;
        }

        else if (bestSkillTile == null)
        {
            m_actionIndex = AIActionCheckIndex.Move;
        }

        else
        {
            m_actionIndex = AIActionCheckIndex.Battle;
        }
    }

    public override void ProcessThinking()
    {
        SkillInfo skillInfo = GetSkillInfo();
        // A null skill ends scoring by setting m_checkScoreComplete before any check is started.
        if (skillInfo == null)
        {
            m_checkScoreComplete = true;
            return;
        }

        m_range = m_owner.unitStatus.GetRangeSize(skillInfo.GetSlotIndex());
        AIManager.Instance.CheckStart(skillInfo, AIAgroIndex.LowHP);

        switch (m_actionIndex)
        {
            case AIActionCheckIndex.Rest:
                {
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.StayCurrTile, 3);
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.DangerousTile, -5);
                    break;
                }

            case AIActionCheckIndex.Move:
                {
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.LowHpEnemyNearTile, 5);
                    break;
                }

            case AIActionCheckIndex.Battle:
                {
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.StayCurrTile, 5);
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestAttackSkillTile, 20);
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestMoveTileNumTarget, 10);
                    break;
                }
        }

        AIManager.Instance.CheckEnd();
    }
}
