/*
 * Chooses one of three action modes for an attacking unit and turns that mode into a set of
 * weighted tile checks sent to AIManager. DicideAction must run before ProcessThinking, because
 * ProcessThinking switches on the m_actionIndex that DicideAction sets.
 */
using UnityEngine;

public class AttackerAI : BaseAI
{
  public override void DicideAction( Tile bestSkillTile )
  {
    // The HP test comes first, so a unit below 20% health rests even when a skill tile exists; for
    // example 0.15 picks Rest, while exactly 0.2 falls through to the tile test.
    if( m_owner.unitStatus._currHpPercent < 0.2f )
    {
      m_actionIndex = AIActionCheckIndex.Rest;
    }
    else if( bestSkillTile == null )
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
    var skillInfo = GetSkillInfo();
    // With no skill to score, the unit is marked as done scoring and no checks are queued.
    if( skillInfo == null )
    {
      m_checkScoreComplete = true;
      return;
    }

    m_range = m_owner.unitStatus.GetRangeSize( skillInfo.GetSlotIndex() );
    AIManager.Instance.CheckStart( skillInfo, AIAgroIndex.LowHP );
    // Every mode queues its checks between the same CheckStart and CheckEnd pair, each check
    // paired with a signed weight.
    switch( m_actionIndex )
    {
    case AIActionCheckIndex.Rest:
      AIManager.Instance.AddTileCheck( AITileCheckIndex.StayCurrTile, 3 );
      AIManager.Instance.AddTileCheck( AITileCheckIndex.DangerousTile , -5 );
      break;
    case AIActionCheckIndex.Move:
      AIManager.Instance.AddTileCheck( AITileCheckIndex.DangerousTile, -1 );
      AIManager.Instance.AddTileCheck( AITileCheckIndex.LowHpEnemyNearTile, 10 );
      break;
    case AIActionCheckIndex.Battle:
      AIManager.Instance.AddTileCheck( AITileCheckIndex.DangerousTile, -10 );
      AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestAttackSkillTile, 20 );
      AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestMoveTileNumTarget, 10 );
      break;
    }
    AIManager.Instance.CheckEnd();
  }
}
