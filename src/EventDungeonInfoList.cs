/*
 * One event dungeon row: name, countdown to expiry and difficulty buttons. Buttons unlock as lower
 * difficulties are cleared. A difficulty button sets ChanceManager's difficulty, stores the stage
 * as stageData.eventDungeonIndex and opens the stage info panel. EventDungeonPanel ticks
 * UpdateOneSecond and checks IsEndDungeon.
 */
using UnityEngine;

public class EventDungeonInfoList : MonoBehaviour 
{
	EventDungeonSaveData 	m_saveDungeonData;
	StageScript 			m_dungeonInfo;
	public CustomLabel 		m_remainTimeLabel;
	public CustomLabel 		m_nameLabel;
	public CustomButton[]	m_difficultButtonList = new CustomButton[5];

	public void UpdateOneSecond()
	{
		SetRemainTime();
	}

	public void SetDungenInfo(EventDungeonSaveData saveData)
	{
		m_saveDungeonData = saveData;
		m_dungeonInfo = ScriptManager.Instance.GetStageScript(saveData._stageIndex);
		m_nameLabel.SetText(m_dungeonInfo._stageName);
		SetRemainTime();

		// 해당 난이도 클리어 했는지
		for(int i = 1; i < m_difficultButtonList.Length; ++i)
		{
			if(UserInfo.Instance.stageData.IsRecieveClearReward(m_dungeonInfo._stageIndex, (StageDifficult)(i - 1)))
			{
				m_difficultButtonList[i].SetEnable(true);
			}
			else
			{
				m_difficultButtonList[i].SetEnable(false);
			}
		}
	}

	public void SetRemainTime()
	{
		// Remaining time is duration minus time since start: duration 3600, start 1000, now 1500
		// give 3100, shown as minutes and seconds.
		TimeData remainTime = m_saveDungeonData._durationTime - (TimerManager.Instance.totalSecond - m_saveDungeonData._startTime);
		m_remainTimeLabel.SetTextScriptArgument(new object[]{remainTime.minutes, remainTime.seconds});
	}

	public void DifficultNormal()
	{
		ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Normal);
		StartEventDungeon();
	}

	public void DifficultHard()
	{
		ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Hard);
		StartEventDungeon();
	}

	public void DifficultHell()
	{
		ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Hell);
		StartEventDungeon();
	}

	public void DifficultImpossible()
	{
		ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Impossible);
		StartEventDungeon();
	}

	public void DifficultOhMyGod()
	{
		ChanceManager.Instance.SetDungeonDifficult(StageDifficult.OhMyGod);
		StartEventDungeon();
	}

	void StartEventDungeon()
	{
		UserInfo.Instance.stageData.eventDungeonIndex = m_dungeonInfo._stageIndex;
		TownScene.Instance.m_stageInfoPanel.OpenPanel(m_dungeonInfo);
	}

	public bool IsEndDungeon()
	{
		// Ends when the elapsed seconds reach the duration, e.g. 3600 or more for a 3600-second
		// dungeon.
		if((TimerManager.Instance.totalSecond - m_saveDungeonData._startTime).totalSeconds >= m_saveDungeonData._durationTime.totalSeconds)
		{
			return true;
		}

		return false;
	}
}
