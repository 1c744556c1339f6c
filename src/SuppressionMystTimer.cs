/*
 * Adds suppression stages one at a time, one per 7200-second period, up to the maximum. It follows
 * the same countdown scheme as the action point timer but keeps its time in dungeonData. Ticks do
 * nothing until the save data is synced. SyncTimer adds the stages owed since the last recorded
 * time.
 */
using UnityEngine;

public class SuppressionMystTimer : TimerObject
{
	public override void Awake()
	{
		base.Awake();

		m_recoveryTime = new TimeData(7200);
	}

	public override void UpdateOneSecond()
	{
		if(!UserInfo.Instance.IsSyncSaveData())
		{
			return;
		}

		if(UserInfo.Instance.dungeonData.IsMaxMystStage())
		{
			m_isFull = true;
			return;
		}
		
		if(m_isFull)
		{
			m_isFull = false;

			if(TimerManager.Instance.IsCheckTime())
			{
				m_elapsedTime = m_recoveryTime;
				UserInfo.Instance.dungeonData.SetLastSuppressionTime(TimerManager.Instance.totalSecond);
			}
			else
			{
				// Leaving the full state backdates the start: lastSaveSecond 1000 and totalSecond
				// 1300 give 7200 - 300 = 6900.
				m_elapsedTime = m_recoveryTime + (TimerManager.Instance.lastSaveSecond - TimerManager.Instance.totalSecond);
				UserInfo.Instance.dungeonData.SetLastSuppressionTime(TimerManager.Instance.lastSaveSecond);
			}
		}
		
		m_elapsedTime--;
		if(m_elapsedTime <= 0)
		{
			m_elapsedTime = m_recoveryTime;
			UserInfo.Instance.dungeonData.AddStage();
			UserInfo.Instance.dungeonData.SetLastSuppressionTime(TimerManager.Instance.totalSecond);
		}
	}

	public override void SyncTimer(TimeData currTime)
	{
		TimeData intervalTime = currTime - UserInfo.Instance.dungeonData.lastMystSuppressionTime;
		if(intervalTime < 0)
		{
			m_elapsedTime = m_recoveryTime - intervalTime;
			return;
		}
		
		int maxNum = UserInfo.Instance.dungeonData.maxNumMyst - UserInfo.Instance.dungeonData.currNumMyst;
		int num = intervalTime / m_recoveryTime;
		if(num >= maxNum)
		{
			// Catching up never adds more than the free slots; the countdown restarts from a full
			// period.
			num = maxNum;
			UserInfo.Instance.dungeonData.SetLastSuppressionTime(currTime);
			m_elapsedTime = m_recoveryTime;
			m_isFull = true;
		}
		else
		{
			UserInfo.Instance.dungeonData.AddLastSuppressionTime(m_recoveryTime * num);
			// Leftover time shortens the wait: 15000 seconds give 2 stages, advance the saved time
			// by 14400 and leave 7200 - 600 = 6600.
			m_elapsedTime = m_recoveryTime - (intervalTime - m_recoveryTime * num);
		}

		for(int i = 0; i < num; ++i)
		{
			UserInfo.Instance.dungeonData.AddStage();
		}
	}
}
