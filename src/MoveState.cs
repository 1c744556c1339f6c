/*
 * Walks a unit tile by tile along the chain linked through each tile's pathChild until it reaches
 * _moveTile, taking 1/8 second per tile. On arrival it moves tile occupancy and the turn-unit
 * marker to the new tile. It then branches to CASTING or ATTACK if a skill tile is set. Otherwise
 * it broadcasts MoveComplete and either ends the turn automatically or returns to IDLE.
 */
using UnityEngine;

public class MoveState : StateMachine
{
	private Vector3	m_startPos;
	private Vector3	m_targetPos;
	
	private float m_currTime;

	private BasicTileNode m_currTile;
	private BasicTileNode m_nextTile;
	
	public override void Enter ()
	{
		m_currTile = m_owner.GetCurrTile();
		// If the unit already stands on _moveTile, the first update takes the arrival branch
		// without ever using these endpoints.
		m_nextTile = m_owner.GetCurrTile().pathChild;
		
		if (m_nextTile != null)
		{
			m_startPos = m_owner.GetCurrTile().pos;
			// Both endpoints sit 0.01 above their tile positions while walking; on arrival the
			// unit snaps to the exact tile position.
			m_startPos.y += 0.01f;
			
			m_targetPos = m_nextTile.pos;
			m_targetPos.y += 0.01f;
		}
		
		BattleCamera.Instance.SelectObject (m_owner);
	}

	public override void Exit ()
	{
	}
	
	public override void UpdateFrame ()
	{
		if (m_currTile == m_owner._moveTile)
		{
			m_owner.pos = m_owner._moveTile.pos;
			
			m_owner.GetCurrTile().SetTurnUnitTile (false);
			m_owner.GetCurrTile().UseTile (null, false);
			
			m_owner.SetCurrTile (m_owner._moveTile);
			m_owner.GetCurrTile().UseTile (m_owner, false);
			m_owner.GetCurrTile().SetTurnUnitTile (true);
			
			if (null != m_owner._skillTile)
			{
				// A nonzero connection turn sends the unit into CASTING instead of attacking at
				// once.
				if (m_owner._statusSwitch._connectionTurn != 0)
				{
					m_owner.SetState (UnitState.CASTING);
				}
				else
				{
					m_owner.SetState (UnitState.ATTACK);
				}
			}
			else
			{
				FFMonoBehaviourManager.Instance.SendEventActionMessage (ActionEventMessage.MoveComplete);
				
				TileManager.Instance.pathFinding.ResetTrail();
				
				// Auto-controlled units end the turn right away; a manual player gets the turn-end
				// button back and idles.
				if (m_owner.autoPlayer || m_owner.autoBattle)
				{
					BattleScene.Instance.ClickTurnEnd();
				}
				else
				{
					BattleScene.Instance.GetTurnEndButton().SetEnable (true);
					m_owner.SetState (UnitState.IDLE);
				}
			}
		}
		else
		{
			// Reached when the chain ends before _moveTile; the move is abandoned and the turn
			// ends.
			if (null == m_nextTile)
			{
				LogSystem.Instance.Log ("MoveState next Tile is null!!!");
				BattleScene.Instance.ClickTurnEnd();
				return;
			}
			
			// Scaled by 8, so each tile step lasts 1/8 second, about 7.5 frames at 60 fps. Any
			// progress beyond 1.0 is dropped when the timer resets to zero.
			m_currTime += Time.deltaTime * 8.0f;
			m_owner.pos = Vector3.Lerp (m_startPos, m_targetPos, m_currTime);
			
			if (m_currTime >= 1.0f)
			{
				m_currTile		= m_nextTile;
				m_nextTile		= m_nextTile.pathChild;
				
				if (m_nextTile != null)
				{
					m_startPos		= m_currTile.pos;
					m_startPos.y	+= 0.01f;
					
					m_targetPos		= m_nextTile.pos;
					m_targetPos.y	+= 0.01f;
				}
				
				m_currTime = 0.0f;
			}
		}
	}
}
