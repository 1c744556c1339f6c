/*
 * Base for countdown timers that refill a resource. Subclasses set m_recoveryTime, count
 * m_elapsedTime down and set m_isFull while the resource is at maximum.
 */
using UnityEngine;

public class TimerObject : FFMonoBehaviour
{
	protected bool m_isFull;
	/// <summary>
	/// Seconds left until the next grant, counted down by subclasses.
	/// </summary>
	protected TimeData m_elapsedTime;
	protected TimeData m_recoveryTime;

	public virtual void SyncTimer(TimeData currSecond){}
	public virtual TimeData GetCurrTime()
	{
		// A full resource reports 0 instead of the countdown.
		if(m_isFull)
		{
			return new TimeData(0);
		}

		return m_elapsedTime;
	}
}
