using UnityEngine;

/// <summary>
/// End of battle: victory or defeat, the stars, the score and what the battle earned. A tap
/// closes it; RewardState then pays the reward.
/// </summary>
public class ResultPanel : GuiPanel
{
	public GameObject m_victoryObject;
	public GameObject m_loseObject;
	public UISprite[] m_starSprite = new UISprite[3];

	public CustomLabel m_attackDefenceScoreLabel;
	public CustomLabel m_killDeadScoreLabel;
	public CustomLabel m_turnScoreLabel;
	public CustomLabel m_scoreLabel;
	public CustomLabel m_playerExpLabel;

	public RewardAssetsPanel m_rewardAssetsPanel;

	public void OpenPanel()
	{
		ShowPanel();

		StageData stageData = UserInfo.Instance.stageData;
		m_victoryObject.SetActive(!stageData.lose);
		m_loseObject.SetActive(stageData.lose);

		for (int i = 0; i < m_starSprite.Length; i++)
		{
			m_starSprite[i].gameObject.SetActive(!stageData.lose && i < stageData.numStar);
		}

		m_attackDefenceScoreLabel.SetTextArgument("{0}", stageData.attackDefenceScore);
		m_killDeadScoreLabel.SetTextArgument("{0}", stageData.killDeadScore);
		m_turnScoreLabel.SetTextArgument("{0}", stageData.turnScore);
		m_scoreLabel.SetTextArgument("{0}", stageData.score);
		m_playerExpLabel.SetTextArgument("{0}", stageData.lose ? 0 : stageData.stageScript._useActionPoint);

		m_rewardAssetsPanel.SetAssets(BattleScene.Instance.m_gameInfoPanel.GetThrophyAsset());
	}

	void OnClick()
	{
		ClosePanel();
	}
}
