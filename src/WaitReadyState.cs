using UnityEngine;

/// <summary>
/// First phase: the stage's opening units are placed and the scene settles before the end
/// conditions are shown, so they can name the enemies on the map.
/// </summary>
public class WaitReadyState : GameStateMachine
{
	const float READY_TIME = 1.0f;

	float m_waitTime;

	public override void Enter()
	{
		m_waitTime = READY_TIME;
		CameraController.Instance.SetActive(true);
	}

	public override void UpdateFrame()
	{
		// Turn 0 spawns were registered while the stage was parsed; they are placed one a frame.
		GenManager.Instance.UpdateFrame();
		if (GenManager.Instance.IsActiveGenManager())
		{
			return;
		}

		m_waitTime -= Time.deltaTime;
		if (m_waitTime > 0)
		{
			return;
		}

		BattleScene.Instance.SetState(GameState.ShowEndCondition);
	}
}
