/*
 * Each frame, waits for m_firstScratch to be destroyed, then activates m_secondScratch once.
 */
using UnityEngine;

public class ScratchSkill : MonoBehaviour
{
	private bool m_startSecond = false;	
	
	public GameObject m_firstScratch;
	public GameObject m_secondScratch;
	
	private void Update()
	{
		if(m_startSecond)
			return;
		
		if(m_firstScratch == null)
		{
			m_startSecond = true;
			
			m_secondScratch.SetActive(true);
		}
	}
}
