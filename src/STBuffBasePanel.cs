/*
 * Base for buff editing panels: stores the buff type and provides no-op data methods for
 * subclasses to override.
 */
using UnityEngine;

public class STBuffBasePanel : FFMonoBehaviour {
	public BuffType m_buffType;

	public virtual void Init(BuffType type)
	{
		m_buffType = type;
	}

	public virtual void SetData(ref BuffData currData)
	{

	}

	public virtual void ShowData(ref BuffData currData)
	{

	}

	public virtual void Reset()
	{

	}
}
