/*
 * Regenerates one unit's stamina by one point for every 90 seconds of timer ticks, writing each
 * point and its time stamp into the team save data. SyncTimer catches up on the time passed since
 * the saved stamp, and GetMaxTime reports the seconds left until stamina is full.
 */
using UnityEngine;

public class StaminaTimer : TimerObject
{
	int m_unitIndex;

	public override void Awake ()
	{
		base.Awake ();

		m_recoveryTime = new TimeData( 90 );
	}

	public override void UpdateOneSecond ()
	{
		if ( UserInfo.Instance.IsSyncSaveData() == false )
			return ;

		UnitSaveData data = UserInfo.Instance.teamData.GetTeamMateByUnitIndex( m_unitIndex );

		if ( data == null )
			return ;

		if ( data._currStamina >= data._maxStamina )
		{
			m_isFull = true;
			return ;
		}
		
		// When stamina stops being full, the countdown restarts; without a time check it is
		// shortened by the time since the last save, e.g. a last save at 1000 and now 1030 gives
		// 90 - 30 = 60.
		if( m_isFull == true )
		{
			m_isFull = false;
			
			if ( TimerManager.Instance.IsCheckTime() == true )
			{
				m_elapsedTime = m_recoveryTime;
				UserInfo.Instance.teamData.SetLastStaminaTime( m_unitIndex, TimerManager.Instance.totalSecond );
			}
			else
			{
				m_elapsedTime = m_recoveryTime + ( TimerManager.Instance.lastSaveSecond - TimerManager.Instance.totalSecond );
				UserInfo.Instance.teamData.SetLastStaminaTime( m_unitIndex, TimerManager.Instance.lastSaveSecond );
			}
		}
		
		m_elapsedTime--;
		
		if( m_elapsedTime <= 0 )
		{
			m_elapsedTime = m_recoveryTime;
			UserInfo.Instance.teamData.AddStamina( m_unitIndex, 1 );
			UserInfo.Instance.teamData.SetLastStaminaTime( m_unitIndex, TimerManager.Instance.totalSecond );
		}
	}

	public void SetUnitIndex( int unitIndex )
	{
		m_unitIndex = unitIndex;
	}

	public override void SyncTimer ( TimeData currTime )
	{
		UnitSaveData data = UserInfo.Instance.teamData.GetTeamMateByUnitIndex( m_unitIndex );

		if( data == null )
			return ;

		TimeData diffTime = currTime - data.lastStaminaTime;

		// A saved stamp ahead of the current time lengthens the countdown by that gap.
		if( diffTime < 0 )
		{
			m_elapsedTime = m_recoveryTime - diffTime;
		}
		else
		{
			// Whole intervals passed become stamina, e.g. 200 s gives 2 points and the 20 s left
			// over leave 70 s on the countdown; if the points cover what is missing, the timer is
			// marked full.
			int reminStamina = data.maxStamina - data.currStamina;
			int recoveryStamina = diffTime / m_recoveryTime;

			if( recoveryStamina >= reminStamina )
			{
				UserInfo.Instance.teamData.RecoveryStamina( m_unitIndex, 100 );
				UserInfo.Instance.teamData.SetLastStaminaTime( m_unitIndex, currTime );
				m_elapsedTime = m_recoveryTime;
				m_isFull = true;
			}
			else
			{
				UserInfo.Instance.teamData.AddStamina( m_unitIndex, recoveryStamina );
				UserInfo.Instance.teamData.AddLastStaminaTime( m_unitIndex, m_recoveryTime * recoveryStamina );

				m_elapsedTime = m_recoveryTime - ( diffTime - m_recoveryTime * recoveryStamina ); 
			}
		}
	}

	public TimeData GetMaxTime()
	{
		UnitSaveData data = UserInfo.Instance.teamData.GetTeamMateByUnitIndex( m_unitIndex );

		if( data == null )
			return new TimeData(0);

		if( data._currStamina >= data._maxStamina )
			return new TimeData(0);
		
		// The current countdown plus one full interval for each further missing point, e.g. 7 of
		// 10 with 40 s left gives 40 + 2 * 90 = 220.
		return m_elapsedTime + m_recoveryTime * ( data._maxStamina - data._currStamina - 1  );
	}

	public void ResetTime()
	{
		UserInfo.Instance.teamData.SetLastStaminaTime( m_unitIndex, TimerManager.Instance.totalSecond );
		m_elapsedTime = m_recoveryTime;
	}
}
