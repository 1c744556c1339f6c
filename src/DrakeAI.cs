/*
 * Scores the current skill for the owning unit and then carries out the judged action.
 * DicideAction always picks Battle. ProcessThinking adds the attack-tile and move-tile checks
 * under the LowHP aggro index for every slot except Attack. CompleteJudge reads m_bestTarget to
 * pick the skill, press its button, show the AI trail and trigger the action, and falls back to
 * Select2 when no skill tile was found.
 */
using UnityEngine;

public class DrakeAI : BaseAI
{
	/// <summary>
	/// Counts CompleteJudge calls and goes back to 1 whenever the Select2 fallback fires.
	/// </summary>
	private	int	m_turn = 1;

	public DrakeAI()
	{

	}

    public override void DicideAction(Tile bestSkillTile)
    {
        m_actionIndex = AIActionCheckIndex.Battle;
    }

    public override void ProcessThinking()
    {
        SkillInfo skillInfo = GetSkillInfo();
        if (skillInfo == null)
        {
            m_checkScoreComplete = true;
            return;
        }

        // Attack-slot skills leave before CheckStart, so they add no tile checks here.
        if ((skillInfo.GetSlotIndex() == SkillSlotIndex.Attack))
        {
            //일반공격만 사용 별도처리
            return;
        }

        m_range = m_owner.unitStatus.GetRangeSize(skillInfo.GetSlotIndex());
        AIManager.Instance.CheckStart(skillInfo, AIAgroIndex.LowHP);

        AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestAttackSkillTile, 20);
        AIManager.Instance.AddTileCheck(AITileCheckIndex.FindBestMoveTileNumTarget, 10);

        AIManager.Instance.CheckEnd();
    }

	public override void CompleteJudge()
	{
		m_turn++;
		// When no skill tile was found, the Select2 skill is used with the start tile as both the
		// move tile and the skill tile.
		if (m_bestTarget.skillTile == null) {
			SkillInfo			meleeSkill = m_owner.unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Select2);

			TileManager.Instance.pathFinding.SettingTile(m_owner, m_owner.GetCurrTile(), m_move, m_range, meleeSkill);
			SkillInfo skillInfo = m_owner.unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Select2);	
			BattleInfoPanel.Instance.ClickSkillButton(SkillSlotIndex.Select2);
			TileManager.Instance.pathFinding.ShowAITrail(m_owner, m_owner.GetCurrTile(), m_bestTarget.moveTile, m_bestTarget.skillTile, skillInfo);

			m_owner.ActiveActionByAI(m_owner.GetStartTile(), m_owner.GetStartTile(), SkillSlotIndex.Select2);	
			m_turn = 1;
		}
		else {
			// Otherwise the skill in the best target's slot goes through the same steps: tile
			// setup, skill button, trail, then the action on the chosen tiles.
			SkillInfo			skillInfo = m_owner.unitStatus.GetSkillInfoBySlotIndex(m_bestTarget.useSkillSlotIndex);

			TileManager.Instance.pathFinding.SettingTile(m_owner, m_owner.GetCurrTile(), m_move, m_range, skillInfo);
			SkillInfo			skillInfo2 = m_owner.unitStatus.GetSkillInfoBySlotIndex(m_bestTarget.useSkillSlotIndex);	
			BattleInfoPanel.Instance.ClickSkillButton(skillInfo2.GetSlotIndex());
			TileManager.Instance.pathFinding.ShowAITrail(m_owner, m_owner.GetCurrTile(), m_bestTarget.moveTile, m_bestTarget.skillTile, skillInfo2);
			
			m_owner.ActiveActionByAI(m_bestTarget.moveTile, m_bestTarget.skillTile, m_bestTarget.useSkillSlotIndex);	
		}
	}
}
