/*
 * Sets the owner's path-finding flag when the buff starts and clears it when the buff ends.
 */
using UnityEngine;

//길찾기 상태 버프.
public class PathFindingBuff : BuffEffectBase
{
	public override void StartBuff(bool effect = true)
	{
		base.StartBuff(effect);

		m_owner._statusSwitch._pathFinding = true;
	}

	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);

		m_owner._statusSwitch._pathFinding = false;
	}
}
