/*
 * Counts down m_elapsedTime, 0.2 seconds by default, using frame time. It then activates both
 * emitters and the animation object once and stops checking.
 */
using UnityEngine;

public class LightningSkill : MonoBehaviour
{
	private bool m_firstSetting = false;
	
	public GameObject m_emitter1;
	public GameObject m_emitter2;
	public GameObject m_animation;
	
	public float m_elapsedTime = 0.2f;
	
	private void Update()
	{
		if(m_firstSetting)
			return;
		
		m_elapsedTime -= Time.deltaTime;
		
		if(m_elapsedTime <= 0.0f)
		{
			m_emitter1.SetActive(true);
			m_emitter2.SetActive(true);
			m_animation.SetActive(true);
			
			m_firstSetting = true;
		}
	}
}
