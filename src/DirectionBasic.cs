/*
 * Base class for one timed step of a skill's direction. Each step keeps a trigger value (m_value)
 * and its DirectionIndex. IsStart fires Play once the driving value reaches the trigger.
 * Subclasses override Play, ProcessPlay and DirectionEnd, and set m_end when their work is
 * finished.
 */
using UnityEngine;

public class DirectionBasic 
{		
	public bool m_play;	
	
	protected float m_value;
	
	protected bool m_end;	
	
	private DirectionIndex m_index;

	public void Init(DirectionIndex directionIndex, float value)
	{
		m_value	= value;		
		m_index	= directionIndex;
	}
	
	public virtual void Release()
	{
	}
	
	public virtual void ShowInfo()
	{
	}
	
	public virtual void ProcessPlay(float value)
	{
	}
	
	public virtual void Play()
	{
	}
	
	public virtual bool IsEnd()
	{
		return m_end;
	}
	
	/// <summary>
	/// This is a latch. The first call with value &gt;= m_value runs Play and sets m_play, and
	/// every later call returns true without playing again. For example, with m_value 0.5 a call at
	/// 0.4 returns false and a call at 0.5 plays. DirectionStart re-arms it.
	/// </summary>
	public virtual bool IsStart(float value)
	{		
		if(m_play == true)
			return true;
		
		if(value < m_value)
			return false;
		
		Play();
		m_play = true;
		
		return true;
	}
	
	/// <summary>
	/// Clears both flags so the same step can trigger and run again on the next playback.
	/// </summary>
	public virtual void DirectionStart()
	{
		m_end  = false;
		m_play = false;	
	}
	
	public virtual void DirectionEnd()
	{
	}
	
	public DirectionIndex GetDirectionIndex()
	{ 
		return m_index;
	}

	public void SetValue(float value)
	{
		m_value = value;
	}
	
	public float GetValue()
	{
		return m_value;
	}
	
	public virtual void EditDirection()
	{
	}
}
