/*
 * Keeps the install date, the number of whole days since install and a running count of seconds
 * since install, persisting them through Util.SaveBinaryFormat. It owns the shop-refresh, cleanup,
 * action-point and per-unit stamina timers and aligns each with the seconds count in SyncTimer.
 * UpdateOneSecond advances and saves the count and calls ProcessChangeDay when the day count
 * grows. FirstSettingAfterPlay must run first, since it creates the components SyncTimer calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public class TimerManager : FFMonoBehaviour
{	
	static TimerManager instance = null;

	public DateTime m_firstInstallTime;
	
	private System.Collections.Generic.Dictionary<int,StaminaTimer> m_staminaTimerList = new Dictionary<int,StaminaTimer>();
	public RefreshShopTimer 	refreshShopTimer 	{ get; set; }
    public SuppressionMystTimer cleanupTimer        { get; set; }
    public ActionPointTimer     actionPointTimer    { get; set; }

	TimeData m_totalSecond;
	
	TimeData m_lastSaveSecond;

	public TimeData lastSaveSecond
	{
		get { return m_lastSaveSecond; }
	}

	public TimeData totalSecond
	{
		get { return m_totalSecond; }
	}

    public int _durationDay { get; set; }
	
	public override void Awake()
	{
		base.Awake();
		
		// The first instance to wake stays the singleton; later ones keep running but are not
		// published.
		if( instance != null )
			return;
		
		instance = this;
	}
	
	public static TimerManager Instance
	{
		get
		{
			return instance;
		}
	}
	
	public void GoogleSaveData(ref XmlDocument doc, ref XmlNode rootNode)
	{
		XmlElement timerElement = doc.CreateElement("Timer");
		timerElement.SetAttribute("InstallYear", m_firstInstallTime.Year.ToString());
		timerElement.SetAttribute("InstallMonth", m_firstInstallTime.Month.ToString());
		timerElement.SetAttribute("InstallDay", m_firstInstallTime.Day.ToString());
        timerElement.SetAttribute("DurationDay", _durationDay.ToString());
		// The saved seconds come from storage, or the running count if nothing has been stored
		// yet.
		timerElement.SetAttribute("CurrSecond", LoadCurrSecond().totalSeconds.ToString());
		rootNode.AppendChild(timerElement);	
	}
	
	public void GoogleLoadData(XmlNode rootNode)
	{
		XmlNode timerNode =   rootNode.SelectSingleNode("Timer");
		int year = 2015;
		int month = 1;
		int day = 1;
		// Attributes missing from the node keep their defaults; unknown names are logged and
		// skipped.
		for(int i=0; i<timerNode.Attributes.Count; i++)
		{
			XmlAttribute att = timerNode.Attributes[i];
			switch(att.Name)
			{
			case "InstallYear":
				year = int.Parse(att.Value);
				break;
			case "InstallMonth":
				month = int.Parse(att.Value);
				break;
			case "InstallDay":
				day = int.Parse(att.Value);
				break;
            case "DurationDay":
                _durationDay = int.Parse(att.Value);
                break;
			case "CurrSecond":
				m_lastSaveSecond.totalSeconds = int.Parse(att.Value);
				break;
			default:
				Debug.LogError("No Name!!!");
				break;
			}
		}
		
		m_staminaTimerList.Clear();
		
		// Loaded values are written back to local storage so a later SyncTimer picks them up.
		m_firstInstallTime = new DateTime(year, month, day);
		Util.SaveBinaryFormat("FirstInstallTime", m_firstInstallTime);
        Util.SaveBinaryFormat("DurationDay", _durationDay);

        SaveCurrSecond(m_lastSaveSecond);
	}
	
	public void FirstSettingAfterPlay()
	{		
        refreshShopTimer = gameObject.AddComponent<RefreshShopTimer>();
        cleanupTimer = gameObject.AddComponent<SuppressionMystTimer>();
        actionPointTimer = gameObject.AddComponent<ActionPointTimer>();

		// Adds a stamina timer per team unit, skipping units already tracked, then syncs
		// everything.
		List<int> teamData = UserInfo.Instance.teamData.LoadUnitList();
		
		for(int i=0; i<teamData.Count; i++)
		{
			if(m_staminaTimerList.ContainsKey(teamData[i]))
				continue;
			
			StaminaTimer staminaTimer = gameObject.AddComponent<StaminaTimer>();
			staminaTimer.SetUnitIndex(teamData[i]);
			
			m_staminaTimerList.Add(teamData[i], staminaTimer);
		}
		
		SyncTimer();
	}

	public void Reset()
	{
		m_staminaTimerList.Clear();
	}

	// n초마다 Update
	public override void UpdateOneSecond()
	{
        if (!UserInfo.Instance.IsSyncSaveData())
            return;

		DateTime nowTime = DateTime.Now;
		// Whole days since install, truncated; the install time is always stored at midnight, so
		// install midnight plus 2 days 23 hours gives 2, and the count rolls over at local
		// midnight.
		int durationDay = (int)nowTime.Subtract(m_firstInstallTime).TotalDays;

		m_totalSecond++;

		if ((int)durationDay > _durationDay)
		{
			ProcessChangeDay(durationDay);
		}

		// Saves only when the running count passes the last saved value, so a saved value ahead of
		// it holds off saves until caught up.
		if ( m_totalSecond > m_lastSaveSecond )
		{			
			SaveCurrSecond( m_totalSecond );			
			m_lastSaveSecond = m_totalSecond;
		}
	}

	// 최초로 체력에 대해서 Sync 되어있지 않다면.
	public void SyncTimer()
	{
		DateTime nowTime = DateTime.Now;
		
		object loadTime = Util.LoadBinaryFormat("FirstInstallTime");
		if(loadTime == null)
		{
			m_firstInstallTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day);
			Util.SaveBinaryFormat("FirstInstallTime", m_firstInstallTime);
		}
		else
		{
			m_firstInstallTime = (DateTime)loadTime;
		}

        loadTime = Util.LoadBinaryFormat("DurationDay");
        if (loadTime == null)
        {
            _durationDay = 0;
            Util.SaveBinaryFormat("DurationDay", _durationDay);
        }
        else
        {
            _durationDay = (int)loadTime;
            int durationDay = (int)nowTime.Subtract(m_firstInstallTime).TotalDays;
			
			// 버그 때문에 처리함.
			if(_durationDay > 500000)
			{
				// Reached when the stored count exceeds 500000: it is reset to 0, and if a VIP
				// ticket has been used its start day is set to the current day count.
				_durationDay = 0;
				int useCount = UserInfo.Instance.playerData.GetUseItem(Util.ChangeFromItemNameToItemIndex("VipTicket"));
				if(useCount != 0)
				{
					UserInfo.Instance.playerData.SaveVipTicketStartDay(durationDay);
				}
			}

            // Only an already stored day count can trigger a day change here; a first run just
            // stores 0.
            if (durationDay > _durationDay)
            {
                ProcessChangeDay(durationDay);
            }
        }

		// Seconds since install, e.g. install midnight and now one day and one hour later gives
		// 90000.
		m_totalSecond = new TimeData((int)nowTime.Subtract(m_firstInstallTime).TotalSeconds);

		m_lastSaveSecond = LoadCurrSecond();
			
		refreshShopTimer.SyncTimer( m_totalSecond );

        cleanupTimer.SyncTimer( m_totalSecond );

        actionPointTimer.SyncTimer(m_totalSecond);
		
		foreach(KeyValuePair<int,StaminaTimer> pair in m_staminaTimerList)
		{
			pair.Value.SyncTimer( m_totalSecond );
		}
	}

    public void ProcessChangeDay(int durationDay)
    {
        // Runs once per increase however many days passed, e.g. jumping from day 3 to day 6 resets
        // daily state once.
        _durationDay = durationDay;
        Util.SaveBinaryFormat("DurationDay", _durationDay);


		// 이상한 버그 때문에 한번 처리함.
		UserInfo.Instance.playerData.CheckVipTicket(_durationDay);

		UserInfo.Instance.dungeonData.SetEnableTrainingReset(true);

        UserInfo.Instance.shopData.ResetRefresh();
		
		UserInfo.Instance.questData.enableResetDailyQuest = true;
		
		FFMonoBehaviourManager.Instance.SendEventActionMessage( ActionEventMessage.ChangeDay );
    }
	
	public StaminaTimer GetStaminaTimer(int unitIndex)
	{
		if(!m_staminaTimerList.ContainsKey(unitIndex))
			return null;
		
		return m_staminaTimerList[unitIndex];
	}
	
	public void AddStaminaTimer(int unitIndex)
	{
		StaminaTimer staminaTimer = gameObject.AddComponent<StaminaTimer>();
		staminaTimer.SetUnitIndex(unitIndex);
		
		// Dictionary.Add throws on a unit already tracked, unlike FirstSettingAfterPlay, which
		// skips it.
		m_staminaTimerList.Add(unitIndex, staminaTimer);
	}
	
	public void ResetStaminaTimer()
	{
		// Reset only empties the dictionary and leaves the components attached; this also destroys
		// them.
		foreach(StaminaTimer staminaTimer in m_staminaTimerList.Values)
			Destroy(staminaTimer);
		
		m_staminaTimerList.Clear();
	}

	public bool IsCheckTime()
	{
		TimeData saveTimeData = LoadCurrSecond();
		// False when the running count is behind the saved one, as after the clock is set earlier
		// than at the last save.
		if(m_totalSecond < saveTimeData)
			return false;
		
		return true;
	}

	public void SaveCurrSecond( TimeData saveData )
	{
		Util.SaveBinaryFormat("CurrSecond", saveData);
	}

	public TimeData LoadCurrSecond()
	{
		object totalSecond = Util.LoadBinaryFormat("CurrSecond");
		
		// 최초에 실행하는 경우 null 값이 존재
		if(totalSecond == null)
			return m_totalSecond;
		
		return (TimeData)totalSecond;
	}
}
