/*
 * Lets the player pick a dungeon difficulty for a stage before the stage info panel opens. Each
 * difficulty button stores its choice in ChanceManager and calls EndSetDifficult, which closes
 * this panel, opens the info panel for the stored stage and clears the reference.
 */
using UnityEngine;

// 스테이지 난이도 설정 (미션 클리어 된 스테이지)
public class StageDifficultPanel : GuiPanel 
{
	//////////////////////////////////////////////////
	// infomation

	StageScript m_stageScript;

	public CustomButton[] m_difficultButtonList = new CustomButton[5]; 

	//////////////////////////////////////////////////

	public void OpenPanel( StageScript stageScript )
	{
		ShowPanel();

		m_stageScript = stageScript;

		// The loop starts at 1: button i is enabled only if the clear reward of difficulty i-1 was
		// received, e.g. button 2 needs the reward of difficulty 1, and button 0 is left
		// unchanged.
		for( int i = 1; i < m_difficultButtonList.Length; ++i )
		{
			if ( UserInfo.Instance.stageData.IsRecieveClearReward( stageScript._stageIndex, (StageDifficult)(i-1) ) == true )
			{
				m_difficultButtonList[i].SetEnable( true );
			}
			else
			{
				m_difficultButtonList[i].SetEnable( false );
			}
		}
	}

	void OnClick()
	{
		ClosePanel();
	}

	public void DifficultNormal()
	{
		ChanceManager.Instance.SetDungeonDifficult( StageDifficult.Normal );
		EndSetDifficult();
	}

	public void DifficultHard()
	{
		ChanceManager.Instance.SetDungeonDifficult( StageDifficult.Hard );
		EndSetDifficult();
	}

	public void DifficultHell()
	{
		ChanceManager.Instance.SetDungeonDifficult( StageDifficult.Hell );
		EndSetDifficult();
	}

	public void DifficultImpossible()
	{
		ChanceManager.Instance.SetDungeonDifficult( StageDifficult.Impossible );
		EndSetDifficult();
	}

	public void DifficultOhMyGod()
	{
		ChanceManager.Instance.SetDungeonDifficult( StageDifficult.OhMyGod );
		EndSetDifficult();
	}

	public void EndSetDifficult()
	{
		ClosePanel();

		TownScene.Instance.m_stageInfoPanel.OpenPanel( m_stageScript );
		m_stageScript = null;	
	}
}
