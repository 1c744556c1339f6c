/*
 * Spins m_local about its own Y axis by 0.3 degrees each frame.
 */
using UnityEngine;

public class BuffArmorSkill : FFMonoBehaviour 
{
	public GameObject m_local;
	
	private void Update()
	{
		m_local.transform.Rotate(0.0f, 0.3f, 0.0f);
	}
}
