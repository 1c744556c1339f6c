/*
 * Always picks Battle and changes which skill it scores from turn to turn. On turns where m_turn
 * is a multiple of three it scores only the Select2 skill with a stay-in-place check; on other
 * turns it scores only the Select1 skill, aimed at low-HP targets.
 */
using UnityEngine;

public class BoneDrakeAI : BaseAI
{
  int m_turn;
  
  public override void StartTurn()
  {
    base.StartTurn();
    // Starts at 0 and rises with each StartTurn, so the third, sixth and later multiples take the
    // Select2 branch; the first call gives 1, and 1 % 3 is not 0, so Select1 is used.
    m_turn++;
  }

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

    if( m_turn % 3 == 0 )
    {
      // Any other skill returns before CheckStart, so it is neither scored nor marked complete
      // here.
      if( skillInfo.GetSlotIndex() != SkillSlotIndex.Select2 )
        return;

      m_range = m_owner.unitStatus.GetRangeSize( skillInfo.GetSlotIndex() );

      AIManager.Instance.CheckStart( skillInfo, AIAgroIndex.CurrTile );
      AIManager.Instance.AddTileCheck( AITileCheckIndex.StayCurrTile, 20 );
    }
    else
    {
      if( skillInfo.GetSlotIndex() != SkillSlotIndex.Select1 )
        return;

      m_range = m_owner.unitStatus.GetRangeSize( skillInfo.GetSlotIndex() );

      AIManager.Instance.CheckStart( skillInfo, AIAgroIndex.LowHP );
      AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestAttackSkillTile, 20 );
      AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestMoveTileNumTarget, 10 );
    }
    AIManager.Instance.CheckEnd();
  }
}
