/*
 * Watches a tile radius around its owner and sends an AlertStart event with the owner's id for
 * each unit of another team found inside it. Handling that event destroys the alert effect, resets
 * the owner's AI and restarts the turn only for the owner whose id came with the event. SetOwner
 * must run first, since it sets the starting radius and creates the effect. EndTurn moves the
 * radius back and forth between turns.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeRangeAlertAI : BaseAI
{
  GameObject m_alertEffect;  
  int m_alertRange;
  int m_maxAlertRange;
  bool m_rangeUp;

  List<Tile> m_alertTileList = new List<Tile>();

  public override void SetOwner( Unit owner )
  {
    m_owner = owner;
    m_move = 0;
    // The longest extent of the Attack skill's range is passed to ChanceManager, which picks the
    // starting radius.
    m_maxAlertRange = m_owner.unitStatus.GetSkillInfoBySlotIndex( SkillSlotIndex.Attack ).GetSkillLevelData()._rangeSize.GetLongestSize();
    m_alertRange = ChanceManager.Instance.GetAlertRange( m_maxAlertRange );
    m_alertEffect = ResourceManager.Instance.ClonePrefab( "BorderAlert" );
    // Parenting the effect to the owner at its local origin makes it follow the unit.
    m_alertEffect.transform.parent = m_owner.transform;
    m_alertEffect.transform.localPosition = Vector3.zero;
  }

  public override void EndTurn()
  {
    base.EndTurn();

    // The radius rises by one per turn until it reaches 7, then falls until 4, then rises again;
    // from 6 going up: 7 turns it downward, then 6, 5, 4 turns it upward. m_rangeUp starts false,
    // so the first step goes down.
    if( m_rangeUp )
    {
      m_alertRange++;
      if( m_alertRange >= 7 )
      {
        m_rangeUp = false;
      }
    }
    else
    {
      m_alertRange--;
      if( m_alertRange <= 4 )
      {
        m_rangeUp = true;
      }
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

    // Fills the reused list with the tiles within m_alertRange of the owner's tile, and it is
    // cleared afterwards for the next call. One message is sent per enemy-held tile, so two
    // enemies send two.
    TileManager.Instance.pathFinding.CollectTileListByRange( m_alertTileList, m_owner.GetCurrTile(), null, m_alertRange );
    for( int i =0; i < m_alertTileList.Count; i++ )
    {
      if( m_alertTileList[i].GetUseUnit() == null )
        continue;

      if( m_owner.IsSameTeam( m_alertTileList[i].GetUseUnit() ) )
        continue;

      FFMonoBehaviourManager.Instance.SendEventActionMessage( ActionEventMessage.AlertStart, m_owner.id );
    }

    m_alertTileList.Clear();
  }

  public override void OccurEventActionMessage( ActionEventMessage msg, params object[] paramList )
  {
    switch( msg )
    {
    case ActionEventMessage.AlertStart:
      Destroy( m_alertEffect );
      m_owner.ResetAI();
      // Every receiver destroys its effect and resets, but only the unit whose id matches the
      // first parameter starts a turn with the AI that GetAi now returns.
      if( paramList != null && paramList.Length != 0 )
      {
        var ownerId = (int)paramList[ 0 ];
        if( ownerId == m_owner.id )
        {
          m_owner.GetAi().StartTurn();
        }
      }
      break;
    }
  }

  public override bool IsAlertAI()
  {
    return true;
  }

  public int GetAlertRange()
  {
    return m_alertRange;
  }
}
