/*
 * Keeps the owning unit in place while it fights. ProcessThinking zeroes m_move before CheckStart
 * and scores only staying on the current tile and the best attack tile. DicideAction still records
 * Move or Battle, but ProcessThinking never reads it.
 */
using UnityEngine;

public class HoldAI : BaseAI
{
    public HoldAI()
    {

    }

    public override void DicideAction(Tile bestSkillTile)
    {
        if (bestSkillTile == null)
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
        m_move = 0;
        m_range = m_owner.unitStatus.GetRangeSize(skillInfo.GetSlotIndex());
        AIManager.Instance.CheckStart(skillInfo, AIAgroIndex.LowHP);

        // With no enabled skill tile, the session closes with no checks added.
        if (TileManager.Instance.pathFinding.GetEnableSkillTileList().Count != 0)
        {
            AIManager.Instance.AddTileCheck(AITileCheckIndex.StayCurrTile, 10);
            AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestAttackSkillTile, 30);
        }

        AIManager.Instance.CheckEnd();
    }
}
