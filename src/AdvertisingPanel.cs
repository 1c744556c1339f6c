/*
 * Rewarded-ad window with 25 reward slots, filled in order, one for each finished ad. After each
 * ad a cooldown of m_refreshAdvertisingTime seconds runs before the next one, and once all 25 are
 * claimed the data is cleared and a wait of m_resetTime seconds starts. Refresh works out from
 * saved times which wait applies, the countdown text and the show button state; UpdateOneSecond
 * redraws the countdown and calls Refresh when it reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdvertisingPanel : GuiPanel
{
	static AdvertisingPanel instance = null;
	public int m_adcolony = 0;

	public static AdvertisingPanel Instance
	{
		get { return instance; }
	}

	List< AdvertisingRewardList > m_advertisingList = new List<AdvertisingRewardList>();

	public UIGrid	m_grid;

	public CustomButton m_showAdversitingButton;
	public CustomLabel m_nextAdvertisingTimeLabel;

	public AdvertisingWaitPanel		m_waitPanel;
	public AdvertisingAllRecieveRewardPanel	m_allRecievePanel;

	bool m_remainResetTime = false;
	bool m_enableShow = true;

	int m_refreshAdvertisingTime = 180;
	int m_resetTime = 86400;

	TimeData m_lastAdvertisingTime;
	TimeData m_resetAdvertisingTime;
	int m_arrayIndex = 0;

	public override void Awake()
	{
		base.Awake();

		// Only the first instance becomes the static one.
		if( instance != null )
		   return;

		instance = this;
	}
	
	public override void UpdateOneSecond()
	{
		if( m_remainResetTime == true )
		{
			TimeData reaminTime = m_resetAdvertisingTime;
			// Remaining time = reset start + full wait - now, all in seconds.
			reaminTime.totalSeconds = m_resetAdvertisingTime.totalSeconds +  m_resetTime - TimerManager.Instance.totalSecond.totalSeconds;

			m_nextAdvertisingTimeLabel.SetTextScriptArgument( reaminTime.hours, reaminTime.minutes, reaminTime.seconds );

			if( reaminTime.totalSeconds <= 0 )
				Refresh();
		}
		else
		{
			// While an ad can be shown there is nothing to count down.
			if( m_enableShow == true )
				return;

			TimeData remainTime = m_lastAdvertisingTime;
			remainTime.totalSeconds = m_lastAdvertisingTime.totalSeconds +  m_refreshAdvertisingTime - TimerManager.Instance.totalSecond.totalSeconds;
			m_nextAdvertisingTimeLabel.SetTextScriptArgument( remainTime.hours, remainTime.minutes, remainTime.seconds );

			if( remainTime.totalSeconds <= 0 )
				Refresh();
		}
	}
	
	public void OpenPanel()
	{
		ShowPanel();

		if( m_advertisingList.Count == 0 )
		{
			// The slots are built once and reused; Refresh indexes them by saved position, so they
			// must exist before it runs.
			for( int i = 0; i < 25; ++i )
			{
				GameObject advertisingObj = ResourceManager.Instance.ClonePrefab( "AdvertisingRewardList" );
				AdvertisingRewardList list = advertisingObj.GetComponent<AdvertisingRewardList>();
				list.SetAdvertising( i );

				Util.AddGridChild( list.gameObject, m_grid );

				m_advertisingList.Add( list );
			}

			m_grid.repositionNow = true;
		}

		Refresh();

		// The wait panel appears only on the first opening, as tracked by the UserInfo flag.
		if( UserInfo.Instance._initAdvertise == false )
		{
			UserInfo.Instance._initAdvertise = true;
			m_waitPanel.SetActive( true );
		}
	}

	public void Refresh()
	{
		//쿨타임 관련
		m_lastAdvertisingTime = UserInfo.Instance.playerData.LoadAdvertisingCoolTime();
		m_resetAdvertisingTime.totalSeconds = UserInfo.Instance.playerData.LoadAdvertisingResetTime();

		// A saved reset time of zero means no full-cycle wait is running.
		if( m_resetAdvertisingTime.totalSeconds != 0 )
			m_remainResetTime = true;
		else
			m_remainResetTime = false;

		TimeData remainTime;
		remainTime = new TimeData();
		if( m_remainResetTime == true )
		{
			remainTime = m_resetAdvertisingTime;
			remainTime.totalSeconds = m_resetAdvertisingTime.totalSeconds +  m_resetTime - TimerManager.Instance.totalSecond.totalSeconds;
			// The wait has passed, so the saved start is cleared and later refreshes fall back to
			// the per-ad cooldown.
			if( remainTime.totalSeconds < 0 )
			{
				remainTime.totalSeconds = 0;
				UserInfo.Instance.playerData.SaveAdvertisingResetTime( 0 );
				EnableShow( true );
			}
			else
				EnableShow( false );

			m_nextAdvertisingTimeLabel.SetTextScriptArgument( remainTime.hours, remainTime.minutes, remainTime.seconds );
		}
		else
		{
			// E.g. last ad at 1000 and now 1100: 1000 + 180 - 1100 = 80 seconds left, so the
			// button stays disabled.
			remainTime.totalSeconds = m_lastAdvertisingTime.totalSeconds +  m_refreshAdvertisingTime - TimerManager.Instance.totalSecond.totalSeconds;
			if( remainTime.totalSeconds <= 0 )
			{
				EnableShow( true );
				remainTime.totalSeconds = 0;
			}
			else
				EnableShow( false );

			m_nextAdvertisingTimeLabel.SetTextScriptArgument( remainTime.hours, remainTime.minutes, remainTime.seconds );
		}

		//받은 보상 표시 관련
		m_arrayIndex = 0;
		bool[] receiveArray = UserInfo.Instance.playerData.LoadAdvertisingData();
		for( int i = 0; i < receiveArray.Length; ++i )
		{
			if( receiveArray[ i ] == true )
			{
				m_advertisingList[ i ].SetRecieve( true );
				// The next slot to fill is the one after the last true flag; e.g. flags true,
				// true, false give index 2.
				m_arrayIndex = i + 1;
			}
			else
			{
				m_advertisingList[ i ].SetRecieve( false );
			}
		}

		//카운트가 25개 다 찼으면 리셋
		if( m_arrayIndex >= 25 )
		{
			m_allRecievePanel.ShowPanel();

			// Starts the full-cycle wait from the current time.
			UserInfo.Instance.playerData.SaveAdvertisingResetTime( TimerManager.Instance.LoadCurrSecond().totalSeconds );
			UserInfo.Instance.playerData.ResetAdvertisingData();
			// The second pass sees the nonzero reset time, so the countdown switches to the
			// full-cycle wait and the button is disabled.
			Refresh();
		}
	}

	public void EnableShow( bool show )
	{
		m_enableShow = show;

		m_showAdversitingButton.SetEnable( show );
	}

	public void AdvertisingReset()
	{
		UserInfo.Instance.playerData.ResetAdvertisingData();
		Refresh();
	}

	public bool IsReady()
	{
		if( UnityAdsHelper.IsReady() )
		{
			return true;
		}

		return false;
	}

	public void AdvertisingShow()
	{
		if( IsReady() == false )
		{
			PopupInfo.Instance.SetTextIndex("AdvertisingPlayFail" );
			return;
		}

		if( UnityAdsHelper.IsReady() == true )
		{
			UnityAdsHelper.ShowAd( null, AdvertisingFinished, AdvertisingSkiped, AdvertisingFailed, AdvertisingContinued );
		}
	}

	public void AdvertisingExit()
	{
		TownScene.Instance.m_advertisingPanel.ClosePanel();
	}

	public void AdvertisingFinished()
	{
		// Claims the slot at m_arrayIndex, as computed by the last Refresh, and starts the
		// cooldown from the current time.
		UserInfo.Instance.playerData.SaveAdvertisingData( m_arrayIndex );
		UserInfo.Instance.playerData.SaveAdvertisingCoolTime( TimerManager.Instance.totalSecond );
		m_advertisingList[ m_arrayIndex ].RecieveReward();	
		m_enableShow = false;
		Refresh();
	}

	public void AdvertisingSkiped()
	{
		// A skipped or failed ad saves nothing and grants no reward; only the panel state is
		// recomputed.
		Refresh();
	}

	public void AdvertisingFailed()
	{
		Refresh();
	}

	public void AdvertisingContinued()
	{
	}

	void OnApplicationPause( bool pause )
	{
		// Refresh indexes the slot list, so it runs only after OpenPanel has built it.
		if( m_advertisingList.Count > 0 )
			Refresh();
	}
}
