/*
 * Shows the first-clear rewards of a stage at the current difficulty, with the cleared overlay
 * shown when that difficulty's clear reward has already been received; a click closes the panel.
 */
using UnityEngine;

public class StageFirstClearPanel : GuiPanel 
{
	public GameObject m_clearPanelObject;
	public RewardAssetsPanel m_rewardAssetsPanel;

	public void OpenPanel( int stageIndex )
	{
		ShowPanel();

		StageScript script = ScriptManager.Instance.GetStageScript( stageIndex );
		m_rewardAssetsPanel.SetAssets( script._stageReward[ (int)ChanceManager.Instance.m_difficult ]._firstClearReward );

		if ( UserInfo.Instance.stageData.IsRecieveClearReward( script._stageIndex, ChanceManager.Instance.m_difficult ) == true )
		{
			m_clearPanelObject.SetActive( true );
		}
		else
		{
			m_clearPanelObject.SetActive( false );
		}
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	void OnClick()
  	{
    	ClosePanel();
  	}
}
