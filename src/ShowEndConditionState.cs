using UnityEngine;

/// <summary>
/// Shows the victory and lose conditions and waits until the player closes them. Auto battle and
/// the auto test go on without showing them.
/// </summary>
public class ShowEndConditionState : GameStateMachine
{
	bool m_skip;

	public override void Enter()
	{
		m_skip = UserInfo.Instance.stageData.autoBattleSystem || AutoTestManager.Instance;
		if (!m_skip)
		{
			BattleScene.Instance.m_endConditionPanel.OpenPanel(false);
		}
	}

	public override void UpdateFrame()
	{
		if (!m_skip && !BattleScene.Instance.m_endConditionPanel.IsCompleteHideEffect())
		{
			return;
		}

		BattleScene.Instance.SetState(GameState.Disposition);
	}
}
