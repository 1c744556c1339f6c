/*
 * Wolf AI that moves when no skill tile was found and battles otherwise, then queues tile checks
 * for the current skill. A usable Select1 skill targets units with no debuff; any other skill
 * targets low HP.
 */
using UnityEngine;

public class WolfAI : BaseAI
{
    public override void DicideAction(Tile bestSkillTile)
    {
        // With no best skill tile, the action is Move; any tile gives Battle.
        if (bestSkillTile == null)
            m_actionIndex = AIActionCheckIndex.Move;
        else
            m_actionIndex = AIActionCheckIndex.Battle;
    }

    public override void ProcessThinking()
    {
        SkillInfo info = GetSkillInfo();
        if (info == null)
        {
            m_checkScoreComplete = true;
            return;
        }
        SkillSlotIndex slotIndex = info.GetSlotIndex();

        //디버프가 없는 대상우선 스킬1
        if (slotIndex == SkillSlotIndex.Select1 && m_owner.unitStatus.IsEnableSkillBySlotIndex(slotIndex) == true)
        {
            // This branch needs both the Select1 slot and IsEnableSkillBySlotIndex. A Select1
            // skill that cannot be used falls to the LowHP branch below.
            m_range = m_owner.unitStatus.GetRangeSize(info.GetSlotIndex());
            AIManager.Instance.CheckStart(info, AIAgroIndex.NoDebuff, true);

            // Tile checks depend on the action set by DicideAction. For any other action value, no
            // tile check is added before CheckEnd.
            switch (m_actionIndex)
            {
                case AIActionCheckIndex.Move:
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.LowHpEnemyNearTile, 5);
                    break;
                case AIActionCheckIndex.Battle:
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestAttackSkillTile, 20);
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestMoveTileNumTarget, 10);
                    break;
            }
        }
        else
        {
            m_range = m_owner.unitStatus.GetRangeSize(info.GetSlotIndex());
            AIManager.Instance.CheckStart(info, AIAgroIndex.LowHP, true);

            switch (m_actionIndex)
            {
                case AIActionCheckIndex.Move:
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.LowHpEnemyNearTile, 5);
                    break;
                case AIActionCheckIndex.Battle:
                    // Battle here also adds StayCurrTile with value 5, ahead of the same attack
                    // and move checks as the Select1 branch.
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.StayCurrTile, 5);
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestAttackSkillTile, 20);
                    AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestMoveTileNumTarget, 10);
                    break;
            }
        }

        // CheckEnd runs on every path except the null-skill return.
        AIManager.Instance.CheckEnd();
    }
}
