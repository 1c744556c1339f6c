/*
 * Base for generators: empty virtual setup, teardown, per-frame and event hooks, plus a GenInfo
 * that subclasses set.
 */
using UnityEngine;

public class GenBase
{
	public virtual void Init()
	{

	}

	public virtual void Release()
	{
	}
	
	public virtual void UpdateFrame()
	{

	}

	public virtual void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{

	}

	protected GenInfo m_genInfo;
}
