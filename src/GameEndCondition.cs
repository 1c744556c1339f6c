/*
 * Base for game-end conditions whose hooks all do nothing here; a plain instance reports
 * m_satisfyCondition, false unless a subclass sets it, and an empty explanation.
 */
using UnityEngine;


public class GameEndCondition
{
	protected bool		m_satisfyCondition;

	public GameEndCondition()
	{
		
	}

	public virtual void Init(params object[] paramList)
	{
		
	}

	public virtual void Release()
	{
		
	}

	public virtual void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		
	}

	public virtual bool IsSatisfyCondition()
	{
		return m_satisfyCondition;
	}

	public virtual string GetExplain()
	{
		return string.Empty;
	}
}
