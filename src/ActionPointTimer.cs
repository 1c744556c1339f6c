/*
 * Regenerates action points one at a time, one point per 270-second period. UpdateOneSecond counts
 * m_elapsedTime down on each tick and grants a point when it reaches zero. It idles while points
 * are at maximum. SyncTimer catches up on the time between playerData.lastActionPointTime and a
 * given moment. GetMaxTime estimates how long until the points are full. Every grant moves
 * lastActionPointTime forward, so later syncs measure from the last grant.
 */
using UnityEngine;

public class ActionPointTimer : TimerObject
{
	public override void Awake()
	{
		base.Awake();

		m_recoveryTime = new TimeData(270);
	}

	public override void UpdateOneSecond()
	{
		if(UserInfo.Instance.playerData.IsMaxActionPoint())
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
				UserInfo.Instance.playerData.lastActionPointTime = TimerManager.Instance.totalSecond;
			}
			else
			{
				// The first countdown after leaving the full state is shortened by the gap since
				// lastSaveSecond: lastSaveSecond 1000 and totalSecond 1100 give 270 - 100 = 170.
				m_elapsedTime = m_recoveryTime + (TimerManager.Instance.lastSaveSecond - TimerManager.Instance.totalSecond);
				UserInfo.Instance.playerData.lastActionPointTime = TimerManager.Instance.lastSaveSecond;
			}
		}

		m_elapsedTime--;
		if(m_elapsedTime <= 0)
		{
			m_elapsedTime = m_recoveryTime;
			UserInfo.Instance.invenData.ChangeActionPoint(1);
			UserInfo.Instance.playerData.lastActionPointTime = TimerManager.Instance.totalSecond;
		}
	}

	public override void SyncTimer(TimeData currTime)
	{
		TimeData intervalTime = currTime - UserInfo.Instance.playerData.lastActionPointTime;
		if(intervalTime < 0)
		{
			// A saved time later than currTime lengthens the wait: an interval of -30 gives 270 +
			// 30 = 300 seconds.
			m_elapsedTime = m_recoveryTime - intervalTime;
			return;
		}

		int maxNum = UserInfo.Instance.playerData.maxActionPoint - UserInfo.Instance.invenData.actionPoint;
		// Counts whole periods: 600 seconds with maxNum 5 grants 2 points, advances the saved time
		// by 540 and leaves 270 - 60 = 210 seconds.
		int numPoint = intervalTime / m_recoveryTime;
		if(numPoint >= maxNum)
		{
			UserInfo.Instance.invenData.RefillActionPoint();
			UserInfo.Instance.playerData.lastActionPointTime = currTime;
			m_elapsedTime = m_recoveryTime;
			m_isFull = true;
		}
		else
		{
			UserInfo.Instance.invenData.ChangeActionPoint(numPoint);
			UserInfo.Instance.playerData.lastActionPointTime += m_recoveryTime * numPoint;
			m_elapsedTime = m_recoveryTime - (intervalTime - m_recoveryTime * numPoint);
		}
	}

	public TimeData GetMaxTime()
	{
		if(UserInfo.Instance.playerData.IsMaxActionPoint())
		{
			return new TimeData(0);
		}

		// Adds the running countdown and one full period per further missing point: max 10, have 7
		// and 100 left give 100 + 2 × 270 = 640.
		return m_elapsedTime + m_recoveryTime * (UserInfo.Instance.playerData.maxActionPoint - UserInfo.Instance.invenData.actionPoint - 1);
	}
}
