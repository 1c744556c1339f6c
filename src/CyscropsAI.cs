/*
 * Always picks Battle and scores every skill except the basic Attack against low-HP targets.
 * CompleteJudge then acts on the result. When scoring found no skill tile, it uses the Select2
 * skill from the start tile; otherwise it uses the chosen skill on the chosen move and skill
 * tiles. Both paths run in the same order: SettingTile with the skill info, then the
 * BattleInfoPanel button press, then ShowAITrail, then ActiveActionByAI.
 */
using UnityEngine;

public class CyscropsAI : BaseAI
{
  /// <summary>
  /// Increased on every CompleteJudge and set back to 1 after the Select2 fallback.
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

    // For the Attack slot this returns before CheckStart, so no checks are queued for it.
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

    // A null skill tile means scoring found no tile to use a skill on.
    if( m_bestTarget.skillTile == null )
    {      
      var info = m_owner.unitStatus.GetSkillInfoBySlotIndex( SkillSlotIndex.Select2 );
      TileManager.Instance.pathFinding.SettingTile( m_owner, m_owner.GetCurrTile(), m_move, m_range, info );

      var skillInfo = m_owner.unitStatus.GetSkillInfoBySlotIndex( SkillSlotIndex.Select2 );
      BattleInfoPanel.Instance.ClickSkillButton( SkillSlotIndex.Select2 );

      TileManager.Instance.pathFinding.ShowAITrail( m_owner, m_owner.GetCurrTile(), m_bestTarget.moveTile, m_bestTarget.skillTile, skillInfo );
      // The start tile is passed as both the move tile and the skill tile, together with the
      // Select2 slot.
      m_owner.ActiveActionByAI( m_owner.GetStartTile(), m_owner.GetStartTile(), SkillSlotIndex.Select2 );

      m_turn = 1;
    }
    else
    {    
      // The slot chosen by scoring drives the tile setup, the button highlight and the action
      // itself.
      var slotInfo = m_owner.unitStatus.GetSkillInfoBySlotIndex( m_bestTarget.useSkillSlotIndex );
      TileManager.Instance.pathFinding.SettingTile( m_owner, m_owner.GetCurrTile(), m_move, m_range, slotInfo );

      var skillInfo = m_owner.unitStatus.GetSkillInfoBySlotIndex( m_bestTarget.useSkillSlotIndex );
      // Pressing the button through BattleInfoPanel keeps the shown selection in step with the
      // AI's choice; this overload has no manual-control check.
      BattleInfoPanel.Instance.ClickSkillButton( skillInfo.GetSlotIndex() );

      TileManager.Instance.pathFinding.ShowAITrail( m_owner, m_owner.GetCurrTile(), m_bestTarget.moveTile, m_bestTarget.skillTile, skillInfo );
      m_owner.ActiveActionByAI( m_bestTarget.moveTile, m_bestTarget.skillTile, m_bestTarget.useSkillSlotIndex );
    }
  }
}
