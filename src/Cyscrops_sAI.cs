/*
 * Always picks Battle and queues weighted checks for every skill except the basic Attack, aiming
 * at low-HP targets. CompleteJudge carries out the result. With no skill tile found it falls back
 * to Select2 used from the start tile; otherwise it uses the scored skill slot on the scored
 * tiles. Each path prepares the tiles, presses the matching button on BattleInfoPanel, shows the
 * trail and then calls ActiveActionByAI.
 */
using UnityEngine;

public class Cyscrops_sAI : BaseAI
{
  /// <summary>
  /// Raised in every CompleteJudge and set back to 1 whenever the Select2 fallback runs.
  /// </summary>
  int m_turn = 1;

  public override void DicideAction( Tile bestSkillTile )
  {
    m_actionIndex = AIActionCheckIndex.Battle;
  }

  public override void ProcessThinking()
  {
    var skillInfo = GetSkillInfo();
    if( skillInfo == null )
    {
      m_checkScoreComplete = true;
      return;
    }

    // The Attack slot is skipped before CheckStart, so it never gets scored.
    if( skillInfo.GetSlotIndex() == SkillSlotIndex.Attack )
      return;

    m_range = m_owner.unitStatus.GetRangeSize( skillInfo.GetSlotIndex() );

    AIManager.Instance.CheckStart( skillInfo, AIAgroIndex.LowHP );
    AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestAttackSkillTile, 20 );
    AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestMoveTileNumTarget, 10 );
    AIManager.Instance.CheckEnd();
  }

  public override void CompleteJudge()
  {
    m_turn++;

    // No skill tile from scoring sends the unit down the Select2 fallback path.
    if( m_bestTarget.skillTile == null )
    {      
      var info = m_owner.unitStatus.GetSkillInfoBySlotIndex( SkillSlotIndex.Select2 );
      TileManager.Instance.pathFinding.SettingTile( m_owner, m_owner.GetCurrTile(), m_move, m_range, info );

      var skillInfo = m_owner.unitStatus.GetSkillInfoBySlotIndex( SkillSlotIndex.Select2 );
      // The slot-index overload selects the Select2 button without BattleInfoPanel's idle or
      // auto-play checks.
      BattleInfoPanel.Instance.ClickSkillButton( SkillSlotIndex.Select2 );

      TileManager.Instance.pathFinding.ShowAITrail( m_owner, m_owner.GetCurrTile(), m_bestTarget.moveTile, m_bestTarget.skillTile, skillInfo );
      // The start tile serves as both the move tile and the skill tile for the Select2 action.
      m_owner.ActiveActionByAI( m_owner.GetStartTile(), m_owner.GetStartTile(), SkillSlotIndex.Select2 );

      m_turn = 1;
    }
    else
    {    
      // useSkillSlotIndex from scoring picks the skill info used for tile setup, the button and
      // the action.
      var slotInfo = m_owner.unitStatus.GetSkillInfoBySlotIndex( m_bestTarget.useSkillSlotIndex );
      TileManager.Instance.pathFinding.SettingTile( m_owner, m_owner.GetCurrTile(), m_move, m_range, slotInfo );

      var skillInfo = m_owner.unitStatus.GetSkillInfoBySlotIndex( m_bestTarget.useSkillSlotIndex );
      BattleInfoPanel.Instance.ClickSkillButton( skillInfo.GetSlotIndex() );

      TileManager.Instance.pathFinding.ShowAITrail( m_owner, m_owner.GetCurrTile(), m_bestTarget.moveTile, m_bestTarget.skillTile, skillInfo );
      // The scored move tile and skill tile go to the action in the same order as in the trail
      // shown just before.
      m_owner.ActiveActionByAI( m_bestTarget.moveTile, m_bestTarget.skillTile, m_bestTarget.useSkillSlotIndex );
    }
  }
}
