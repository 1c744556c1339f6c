/*
 * Shakes a camera for a set time by moving its local position. Init must give it the camera before
 * Process runs. SetCameraShaking starts or restarts a shake. Process is called once per frame: it
 * counts the time down and switches between a random offset and the zero position, and it snaps
 * back to zero when the time runs out.
 */
using UnityEngine;

public class CameraShaking
{
	public void Init(Camera mainCamera)
	{
		m_mainCamera = mainCamera;
	}

	public void SetCameraShaking(int power, float time)
	{
		m_cameraShakingPower = power;
		m_cameraShakingTime = time;
		m_cameraShaking = true;
	}

	public void Process()
	{
		if (!m_cameraShaking)
		{
			return;
		}

		m_cameraShakingTime -= Time.deltaTime;

		if (m_cameraShakingTime <= 0)
		{
			m_cameraShaking = false;
			m_mainCamera.transform.localPosition = Vector3.zero;
			return;
		}

		// Because the flag flips on every call, offset frames alternate with zero frames, so the
		// offsets never add up.
		m_shakingApply = !m_shakingApply;

		if (!m_shakingApply)
		{
			// Eight directions: four diagonal and four along the axes.
			int dirIndex = Random.Range(0, 8);
			// The integer Random.Range leaves out its upper bound. With power 5 it gives 0 to 49,
			// and dividing by 100 makes that an offset of 0 to 0.49 units.
			float shakingValue = Random.Range(0, m_cameraShakingPower * 10);
			shakingValue /= 100f;

			Vector3 cameraPos = m_mainCamera.transform.localPosition;
			switch (dirIndex)
			{
				case 0:
					cameraPos.x -= shakingValue;
					cameraPos.y -= shakingValue;
					break;

				case 1:
					cameraPos.x -= shakingValue;
					break;

				case 2:
					cameraPos.x -= shakingValue;
					cameraPos.y += shakingValue;
					break;

				case 3:
					cameraPos.y -= shakingValue;
					break;

				case 4:
					cameraPos.y += shakingValue;
					break;

				case 5:
					cameraPos.x += shakingValue;
					cameraPos.y += shakingValue;
					break;

				case 6:
					cameraPos.x += shakingValue;
					break;

				case 7:
					cameraPos.x += shakingValue;
					cameraPos.y -= shakingValue;
					break;
			}
			m_mainCamera.transform.localPosition = cameraPos;
		}
		else
		{
			m_mainCamera.transform.localPosition = Vector3.zero;
		}
	}

	Camera m_mainCamera;
	
	bool m_cameraShaking;
	int m_cameraShakingPower;
	float m_cameraShakingTime;
	bool m_shakingApply;
}
