/*
 * One suppression stage row: name plus difficulty buttons. Buttons unlock as lower difficulties
 * are cleared. A difficulty button sets ChanceManager's difficulty, stores the row's slot as
 * stageData.mystStageArrayIndex and opens the stage info panel.
 */
using UnityEngine;

public class SuppressionMystInfoList : MonoBehaviour 
{
	/// <summary>
	/// Slot in dungeonData.mystStageList that this row came from.
	/// </summary>
	public int 				m_arrayIndex;
	StageScript 			m_stageScript;
	public CustomLabel 		m_nameLabel;
	public CustomButton[]	m_difficultButtonList = new CustomButton[5];

	public void SetStageScript(int arrayIndex, StageScript stageScript)
	{
		m_stageScript = stageScript;
		m_arrayIndex = arrayIndex;
		m_nameLabel.SetText(m_stageScript._stageName);

		// 해당 난이도 클리어 했는지
		for(int i = 1; i < m_difficultButtonList.Length; ++i)
		{
			if(UserInfo.Instance.stageData.IsRecieveClearReward(m_stageScript._stageIndex, (StageDifficult)(i - 1)))
			{
				m_difficultButtonList[i].SetEnable(true);
			}
			else
			{
				m_difficultButtonList[i].SetEnable(false);
			}
		}
	}

	public void DifficultNormal()
	{
		ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Normal);
		StartSuppresstion();
	}

	public void DifficultHard()
	{
		ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Hard);
		StartSuppresstion();
	}

	public void DifficultHell()
	{
		ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Hell);
		StartSuppresstion();
	}

	public void DifficultImpossible()
	{
		ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Impossible);
		StartSuppresstion();
	}

	public void DifficultOhMyGod()
	{
		ChanceManager.Instance.SetDungeonDifficult(StageDifficult.OhMyGod);
		StartSuppresstion();
	}

	void StartSuppresstion()
	{
		UserInfo.Instance.stageData.mystStageArrayIndex = m_arrayIndex;
		TownScene.Instance.m_stageInfoPanel.OpenPanel(m_stageScript);
	}
}
