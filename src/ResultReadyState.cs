using UnityEngine;

/// <summary>
/// Short pause after the battle is decided, before the result shows. The back key stays locked
/// from here until the scene is left.
/// </summary>
public class ResultReadyState : GameStateMachine
{
	const float READY_TIME = 1.5f;

	float m_waitTime;

	public override void Enter()
	{
		m_waitTime = READY_TIME;
		FFMonoBehaviourManager.Instance.lockBackFunction = true;
	}

	public override void UpdateFrame()
	{
		m_waitTime -= Time.deltaTime;
		if (m_waitTime > 0)
		{
			return;
		}

		BattleScene.Instance.SetState(GameState.Result);
	}
}
