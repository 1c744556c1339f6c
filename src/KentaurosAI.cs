/*
 * Rotates which skill slot the owning unit scores, always in Battle mode. StartTurn advances
 * m_turn, and ProcessThinking lets only one slot through per turn. Select2 wins when the unit has
 * it and its essence is exactly 20; otherwise Select1 is scored on even turns and Attack on odd
 * ones.
 */
using UnityEngine;

public class KentaurosAI : BaseAI
{
    /// <summary>
    /// Starts at 0, so the first StartTurn makes it 1, an odd turn that scores the Attack slot.
    /// </summary>
    private int m_turn = 0;

    public KentaurosAI()
    {

    }

    public override void StartTurn()
    {
        base.StartTurn();
        m_turn++;
    }

    public override void DicideAction(Tile bestSkillTile)
    {
        m_actionIndex = AIActionCheckIndex.Battle;
    }

    public override void ProcessThinking()
    {
		SkillInfo skillInfo = GetSkillInfo();
		if (skillInfo == null) {
			m_checkScoreComplete = true;
			return;
		}

		if (m_owner.unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Select2) != null && m_owner.unitStatus._unitEssence == 20) {
			if (skillInfo.GetSlotIndex() != SkillSlotIndex.Select2) {
				return;
			} 
			else {
				// Resetting here means the next StartTurn brings m_turn to 1, so the turn after
				// Select2 scores Attack.
				m_turn = 0;
			}
			m_range = m_owner.unitStatus.GetRangeSize(skillInfo.GetSlotIndex());
			AIManager.Instance.CheckStart(skillInfo, AIAgroIndex.LowHP, true);
			
			AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestAttackSkillTile, 20);
			AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestMoveTileNumTarget, 10);
		}
		else {
			// For example, turn 2 scores Select1 with the ManyTarget aggro index, and turn 3
			// scores Attack with LowHP.
			if (m_turn % 2 == 0)
			{
				if (skillInfo.GetSlotIndex() != SkillSlotIndex.Select1)
				{
					return;
				}
				m_range = m_owner.unitStatus.GetRangeSize(skillInfo.GetSlotIndex());
				AIManager.Instance.CheckStart(skillInfo, AIAgroIndex.ManyTarget, true);
				
				AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestAttackSkillTile, 20);
				AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestMoveTileNumTarget, 10);
			}
			else
			{
				if (skillInfo.GetSlotIndex() != SkillSlotIndex.Attack)
				{
					return;
				}
				m_range = m_owner.unitStatus.GetRangeSize(skillInfo.GetSlotIndex());
				AIManager.Instance.CheckStart(skillInfo, AIAgroIndex.LowHP, true);
				
				AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestAttackSkillTile, 20);
				AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestMoveTileNumTarget, 10);
			}
		}

		AIManager.Instance.CheckEnd();
    }


}
