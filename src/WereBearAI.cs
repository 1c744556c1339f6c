/*
 * Werebear AI that always chooses to fight and picks its skill by a turn counter and its essence.
 * ProcessThinking returns without starting a check when the skill from GetSkillInfo is not in the
 * slot the current rule wants; a null skill marks checking complete.
 */
using UnityEngine;

public class WereBearAI : BaseAI
{
    //ai턴
    int m_turn;
    public override void StartTurn()
    {
        base.StartTurn();
        // Counts this unit's turns. It is reset to zero when the Select2 rule is applied.
        m_turn++;
    }

    //어비스리프트 3턴에 한번
    public override void DicideAction(Tile bestSkillTile)
    {
        // bestSkillTile is ignored; the action is always Battle.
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

        // Rule order: with a Select2 skill and essence exactly 20, only Select2 is used. Otherwise
        // every third turn uses Select1, and other turns use the basic attack. Example: counter 3
        // gives 3 % 3 == 0, so Select1; counter 4 falls to Attack.
        if (m_owner.unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Select2) != null && m_owner.unitStatus._unitEssence == 20)
        {
            if (info.GetSlotIndex() != SkillSlotIndex.Select2)
                return;
            // Resetting here restarts the count toward the next Select1 turn after Select2 is
            // used.
            m_turn = 0;
            m_range = m_owner.unitStatus.GetRangeSize(info.GetSlotIndex());
            AIManager.Instance.CheckStart(info, AIAgroIndex.ManyTarget, true);
            AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestAttackSkillTile, 20);
            AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestMoveTileNumTarget, 10);
        }
        else if (m_turn % 3 == 0)
        {
            if (info.GetSlotIndex() != SkillSlotIndex.Select1)
                return;
            m_range = m_owner.unitStatus.GetRangeSize(info.GetSlotIndex());
            AIManager.Instance.CheckStart(info, AIAgroIndex.ManyTarget, true);
            AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestAttackSkillTile, 20);
            AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestMoveTileNumTarget, 10);
        }
        else //어그로는 딱히 선정할만한게 없음..
        {
            if (info.GetSlotIndex() != SkillSlotIndex.Attack)
                return;
            m_range = m_owner.unitStatus.GetRangeSize(info.GetSlotIndex());
            // Only this fallback targets the lowest-HP enemy; both skill rules use ManyTarget.
            AIManager.Instance.CheckStart(info, AIAgroIndex.LowHP, true);
            AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestAttackSkillTile, 20);
            AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestMoveTileNumTarget, 10);
        }
        AIManager.Instance.CheckEnd();
    }
}
