/*
 * Always picks Battle, scores only non-Attack skills under the LowHP aggro index, and acts through
 * CompleteJudge. When scoring left no skill tile, CompleteJudge uses the Select2 skill from the
 * start tile. Otherwise it applies the best target's slot, move tile and skill tile.
 */
using UnityEngine;

public class KingScorpion_sAI : BaseAI
{
	/// <summary>
	/// Raised on each CompleteJudge and put back to 1 after the Select2 fallback.
	/// </summary>
	private	int	m_turn = 1;

	public KingScorpion_sAI()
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
		
		// Returning before CheckStart keeps Attack-slot skills out of the tile scoring entirely.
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
		if (m_bestTarget.skillTile == null) {
			SkillInfo			skillInfo = m_owner.unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Select2);
			
			// The steps run in this order: tile setup with m_move and m_range, pressing the
			// Select2 skill button, showing the trail, then the action itself.
			TileManager.Instance.pathFinding.SettingTile(m_owner, m_owner.GetCurrTile(), m_move, m_range, skillInfo);
			SkillInfo skillInfo2 = m_owner.unitStatus.GetSkillInfoBySlotIndex(SkillSlotIndex.Select2);	
			BattleInfoPanel.Instance.ClickSkillButton(SkillSlotIndex.Select2);
			TileManager.Instance.pathFinding.ShowAITrail(m_owner, m_owner.GetCurrTile(), m_bestTarget.moveTile, m_bestTarget.skillTile, skillInfo2);
			
			m_owner.ActiveActionByAI(m_owner.GetStartTile(), m_owner.GetStartTile(), SkillSlotIndex.Select2);	
			m_turn = 1;
		}
		else {
			SkillInfo			skillInfo = m_owner.unitStatus.GetSkillInfoBySlotIndex(m_bestTarget.useSkillSlotIndex);
			
			TileManager.Instance.pathFinding.SettingTile(m_owner, m_owner.GetCurrTile(), m_move, m_range, skillInfo);
			SkillInfo skillInfo2 = m_owner.unitStatus.GetSkillInfoBySlotIndex(m_bestTarget.useSkillSlotIndex);	
			BattleInfoPanel.Instance.ClickSkillButton(skillInfo2.GetSlotIndex());
			TileManager.Instance.pathFinding.ShowAITrail(m_owner, m_owner.GetCurrTile(), m_bestTarget.moveTile, m_bestTarget.skillTile, skillInfo2);
			
			m_owner.ActiveActionByAI(m_bestTarget.moveTile, m_bestTarget.skillTile, m_bestTarget.useSkillSlotIndex);	
		}
	}
}
