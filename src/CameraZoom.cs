/*
 * Moves the battle camera's destination node along z toward a limited target by interpolating over
 * a short time. SetEffectCameraZoom records where the node is now and where it should end up, and
 * Process, called each frame, moves the node until the interpolation is done.
 */
using UnityEngine;

public class CameraZoom
{
	bool m_movingEffect = false;
	float m_currTime;
	Vector3 m_currPos;
	Vector3 m_targetPos;
	float m_lowValue = -30f;

	public void SetEffectCameraZoom(bool active, float movingFactor = 0)
	{
		m_movingEffect = true;

		// Limits the target z to the range -80 to -30, so -100 becomes -80 and -10 becomes -30.
		// The active argument is never read.
		if (movingFactor <= -80f)
		{
			movingFactor = -80f;
		}

		if (movingFactor >= m_lowValue)
		{
			movingFactor = m_lowValue;
		}

		m_currTime = 0;
		m_currPos = BattleCamera.Instance.m_destCameraNode.transform.localPosition;
		m_targetPos = BattleCamera.Instance.m_destCameraNode.transform.localPosition;
		m_targetPos.z = movingFactor;
	}

	public void ResetCameraZoom()
	{
		SetEffectCameraZoom(true, m_lowValue);
	}

	public void Process()
	{
		if (!m_movingEffect)
		{
			return;
		}

		// The factor of 3 makes the move finish in about a third of a second of scaled time.
		m_currTime += Time.deltaTime * 3;
		BattleCamera.Instance.m_destCameraNode.transform.localPosition = Vector3.Lerp(m_currPos, m_targetPos, m_currTime);

		if (m_currTime >= 1)
		{
			m_movingEffect = false;
		}
	}
}
