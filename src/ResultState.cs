using UnityEngine;

/// <summary>
/// Shows the result panel until it is closed. Under auto battle or the auto test it closes by
/// itself after a moment.
/// </summary>
public class ResultState : GameStateMachine
{
	const float AUTO_CLOSE_TIME = 2.0f;

	float m_closeTime;

	public override void Enter()
	{
		BattleScene.Instance.m_resultPanel.OpenPanel();

		m_closeTime = 0;
		if (UserInfo.Instance.stageData.autoBattleSystem || AutoTestManager.Instance)
		{
			m_closeTime = AUTO_CLOSE_TIME;
		}
	}

	public override void UpdateFrame()
	{
		ResultPanel resultPanel = BattleScene.Instance.m_resultPanel;
		if (resultPanel.IsCompleteHideEffect())
		{
			BattleScene.Instance.SetState(GameState.Reward);
			return;
		}

		if (m_closeTime > 0)
		{
			m_closeTime -= Time.deltaTime;
			if (m_closeTime <= 0)
			{
				resultPanel.ClosePanel();
			}
		}
	}
}
