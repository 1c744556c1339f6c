/*
 * Counts down, one second per tick, to the next automatic shop refresh over a 7200-tick period.
 * When the count reaches zero it flags a refresh in the shop data and records the refresh time.
 * SyncTimer rebuilds the remaining time from the saved last refresh time, and ResetTime restarts
 * the count when the shop is refreshed.
 */
using UnityEngine;

public class RefreshShopTimer : TimerObject
{
	public override void Awake ()
	{
		base.Awake ();
		m_recoveryTime = new TimeData(7200);
	}

	public override void UpdateOneSecond ()
	{
		if(UserInfo.Instance.IsSyncSaveData() == false)
		{
			return;
		}
		ShopSaveData data = UserInfo.Instance.shopData.GetShopSaveData();
		// The countdown pauses while a refresh is already flagged; ShopPanel clears the flag when
		// it applies the refresh.
		if(data.enableRefresh == true)
		{
			return;
		}
		m_elapsedTime--;
		if(m_elapsedTime <= 0)
		{
			m_elapsedTime = m_recoveryTime;
			UserInfo.Instance.shopData.SetEnableRefresh(true);
			if(TimerManager.Instance.IsCheckTime())
			{
				UserInfo.Instance.shopData.SetLastRefreshTime(TimerManager.Instance.totalSecond);
			}
			else
			{
				UserInfo.Instance.shopData.SetLastRefreshTime(TimerManager.Instance.lastSaveSecond);
			}
		}
	}

	public override void SyncTimer (TimeData currTime)
	{
		ShopSaveData data = UserInfo.Instance.shopData.GetShopSaveData();
		// For example, a last refresh 1000 seconds before currTime leaves 7200 - 1000 = 6200 to
		// count; 7200 or more flags a refresh at once.
		TimeData elapsedTime = currTime - data.lastRefreshShopTime;
		if(elapsedTime >= m_recoveryTime)
		{
			UserInfo.Instance.shopData.SetEnableRefresh(true);
			m_elapsedTime = m_recoveryTime;
			UserInfo.Instance.shopData.SetLastRefreshTime(currTime);
		}
		else
		{
			m_elapsedTime = m_recoveryTime - elapsedTime;
		}
	}
	
	public void ResetTime()
	{
		UserInfo.Instance.shopData.SetLastRefreshTime(TimerManager.Instance.totalSecond);
		m_elapsedTime = m_recoveryTime;
	}

}
