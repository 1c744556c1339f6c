using UnityEngine;

/// <summary>
/// Base for the battle phases. BattleScene keeps one per GameState on its own object and drives
/// Enter, Exit and UpdateFrame; each phase moves the battle on through BattleScene.SetState.
/// </summary>
public class GameStateMachine : MonoBehaviour
{
	private GameState m_stateIndex;

	public virtual void Init(GameState stateIndex)
	{
		m_stateIndex = stateIndex;
	}

	public virtual void Enter()
	{
	}

	public virtual void Exit()
	{
	}

	public virtual void UpdateFrame()
	{
	}

	public GameState GetStateIndex()
	{
		return m_stateIndex;
	}
}
