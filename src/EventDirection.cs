/*
 * Direction step that drives up to two skill-event scripts, one for the attacker and one for the
 * defender, looked up by name from ScriptManager. Play starts both, ProcessPlay advances them each
 * tick, and DirectionEnd applies their final settings. The step ends only when every present
 * script reports it has finished.
 */
using UnityEngine;

public class EventDirection : DirectionBasic 
{		
	public string m_attackerEventName;
	public string m_defenderEventName;
	
	private BasicSkillEvent m_attackerEvent;
	private BasicSkillEvent m_defenderEvent;
	
	public void SetEventDirection(string attackerEventName, string defenderEventName)
	{
		m_attackerEventName = attackerEventName;
		
		// An empty name skips the lookup. A null name is not equal to string.Empty, so it still
		// reaches the lookup.
		if(m_attackerEventName != string.Empty)
			m_attackerEvent = ScriptManager.Instance.GetSkillEventScript(m_attackerEventName);
		
		m_defenderEventName = defenderEventName;
		
		if(m_defenderEventName != string.Empty)
			m_defenderEvent = ScriptManager.Instance.GetSkillEventScript(m_defenderEventName);
	}
	
	public override void ShowInfo()
	{
		Debug.Log(string.Format("Attacker Event : {0}", m_attackerEventName));
		Debug.Log(string.Format("Defender Event : {0}", m_defenderEventName));
	}
	
	public override void Play()
	{
		if(m_attackerEvent != null)
			m_attackerEvent.StartEffect();
		
		if(m_defenderEvent != null)
			m_defenderEvent.StartEffect();
	}
	
	public override void ProcessPlay(float value)
	{
		if(m_end)
			return;

		// A missing script counts as already finished, so a step with only one event ends on that
		// event alone.
		bool attackerEnd = true;
		bool defenderEnd = true;
		
		if(m_attackerEvent != null)
		{
			m_attackerEvent.UpateFrame(value);
			attackerEnd = m_attackerEvent.IsEnd();
		}
				
		if(m_defenderEvent != null)
		{
			m_defenderEvent.UpateFrame(value);
			defenderEnd = m_defenderEvent.IsEnd();
		}			
		
		// Both sides must be done. With neither script present, the step ends on its first tick.
		if(attackerEnd && defenderEnd)
			m_end = true;
	}
	
	public override void DirectionEnd()
	{
		base.DirectionEnd();
		
		// FinalSetting runs even if the event never reached its end.
		if(m_attackerEvent != null)
			m_attackerEvent.FinalSetting();
		
		if(m_defenderEvent != null)
			m_defenderEvent.FinalSetting();
	}
}
