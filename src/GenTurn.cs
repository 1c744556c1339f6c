/*
 * Activates its GenInfo once the battle's total turn reaches a target turn. It then removes itself
 * when _nextFrame is zero, or otherwise moves the target forward by _nextFrame.
 */
using UnityEngine;

public class GenTurn : GenBase
{
	int m_targetTurn;

	public override void Init()
	{

	}

	public override void Release()
	{

	}

	public override void UpdateFrame()
	{
		if (m_targetTurn > BattleScene.Instance.totalTurn)
		{
			return;
		}

		GenManager.Instance.AddActiveGen(m_genInfo);
		if (m_genInfo._nextFrame == 0)
		{
			GenManager.Instance.RemoveGenBase(this);
		}
		else
		{
			m_targetTurn += m_genInfo._nextFrame;
			m_genInfo._throphy = false;
		}
	}

	public void SetGenInfo(GenInfo info)
	{
		m_targetTurn = info._startFrame;
		m_genInfo = info;
	}
}
