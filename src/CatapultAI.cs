/*
 * Scores tiles for a unit that attacks from where it stands when skill tiles are available, and
 * otherwise moves toward nearby enemies.
 */
using UnityEngine;

public class CatapultAI : BaseAI
{
  public override void DicideAction( Tile bestSkillTile )
  {
    if( bestSkillTile == null )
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
    if( skillInfo == null )
    {
      m_checkScoreComplete = true;
      return;
    }

    // Movement is zeroed by default, so the attack branch only weighs the current tile.
    m_move = 0;
    m_range = m_owner.unitStatus.GetRangeSize( skillInfo.GetSlotIndex() );

    AIManager.Instance.CheckStart( skillInfo, AIAgroIndex.LowHP );
    // A non-empty enabled-skill-tile list favours staying put and the best attack tile. Otherwise
    // the unit's move size is restored and m_range is reset before the near-enemy check is queued.
    if( TileManager.Instance.pathFinding.GetEnableSkillTileList().Count != 0 )
    {
      AIManager.Instance.AddTileCheck( AITileCheckIndex.StayCurrTile, 10 );
      AIManager.Instance.AddTileCheck( AITileCheckIndex.FindBestAttackSkillTile, 30 );
    }
    else
    {
      m_move = m_owner.unitStatus.GetMoveSize();
      m_range.Reset();

      AIManager.Instance.CheckStart( skillInfo, AIAgroIndex.LowHP );
      AIManager.Instance.AddTileCheck( AITileCheckIndex.EnemyNearTile, 5 );
    }
    AIManager.Instance.CheckEnd();
  }
}
