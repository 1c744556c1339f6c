/*
 * Shows the suppression stage list and a countdown taken from the cleanup timer. The list is
 * rebuilt only when the stage count differs from the count it was built for. Hiding the panel
 * clears the list and that count.
 */
using UnityEngine;

public class SuppressionPanel : FFMonoBehaviour 
{
	/// <summary>
	/// Stage count the grid was last built for; 0 after hiding, so the next show rebuilds unless
	/// there are no stages.
	/// </summary>
	public int				m_numStage;
	public CustomLabel 		m_nextTimeLabel;
	public UIGrid			m_listGrid;

	public override void UpdateOneSecond()
	{
		m_nextTimeLabel.SetTextScriptArgument(new object[]{TimerManager.Instance.cleanupTimer.GetCurrTime().totalSeconds});
		Refresh();
	}

	public void ShowPanel(bool show)
	{
		if(show)
		{
			Refresh();
			m_nextTimeLabel.SetTextScriptArgument(new object[]{TimerManager.Instance.cleanupTimer.GetCurrTime().totalSeconds});
		}
		else
		{
			m_numStage = 0;
			Util.RemoveGridChild(m_listGrid);
		}
	}

	void Refresh()
	{
		if(m_numStage != UserInfo.Instance.dungeonData.currNumMyst)
		{
			Util.RemoveGridChild(m_listGrid);
			for(int i = 0; i < UserInfo.Instance.dungeonData.mystStageList.Length; ++i)
			{
				// A value of 0 marks an empty slot and is skipped, but row slots keep their
				// original array index.
				if(UserInfo.Instance.dungeonData.mystStageList[i] == 0) continue;

				GameObject Icon = ResourceManager.Instance.ClonePrefab("SuppressionMystInfoList");
				SuppressionMystInfoList Item = Icon.GetComponent<SuppressionMystInfoList>();
				Item.SetStageScript(i, ScriptManager.Instance.GetStageScript(UserInfo.Instance.dungeonData.mystStageList[i]));
				Util.AddGridChild(Icon, m_listGrid);
			}

			m_listGrid.repositionNow = true;
			m_numStage = UserInfo.Instance.dungeonData.currNumMyst;
		}
	}
}
