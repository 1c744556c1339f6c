/*
 * Chooses Rest, Move or Battle and registers the matching weighted tile checks with AIManager
 * under the LowHP aggro index. Its weights are the same as the magician AI's. Rest weights the
 * current tile at 3, Move weights low-HP-enemy tiles at 10, and Battle adds the attack tile at 20
 * and the move-tile check at 10, with danger at -10.
 */
using UnityEngine;

public class RangerAI : BaseAI
{
    public RangerAI()
    {

    }

    public override void DicideAction(Tile bestSkillTile)
    {
        // The health check runs first, so a unit at 0.1 rests even with a target; bestSkillTile
        // decides between Move and Battle only at or above 0.2.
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
        if (skillInfo == null)
        {
            m_checkScoreComplete = true;
            return;
        }

        m_range = m_owner.unitStatus.GetRangeSize(skillInfo.GetSlotIndex());
        AIManager.Instance.CheckStart(skillInfo, AIAgroIndex.LowHP);

        // m_actionIndex holds whatever DicideAction last stored.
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
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.DangerousTile, -1);
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.LowHpEnemyNearTile, 10);
                    break;
                }

            case AIActionCheckIndex.Battle:
                {
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.DangerousTile, -10);
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestAttackSkillTile, 20);
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestMoveTileNumTarget, 10);
                    break;
                }
        }

        AIManager.Instance.CheckEnd();
    }
}
