/*
 * Runs a timed full-background fade to or from white or black, enabling the background collider
 * while it runs and broadcasting EndChatEffect once when it finishes. SetEffect starts a run;
 * Update advances it until IsComplete turns true.
 */
using UnityEngine;

public class EffectSprite : FFMonoBehaviour
{
	bool m_in = false;
	bool m_out = false;
	float m_maxValue = 1f;
	Color m_color;
	bool m_complete = false;
	public UISprite m_backGround;

	float m_frameTime;
	float m_currTime;

	public override void Awake()
	{
        base.Awake();
		m_backGround.GetComponent<Collider>().enabled = false;
	}

	// Update is called once per frame
	public void Update()
	{
		if(m_complete == true)
			return;

		// Progress goes from 0 to 1 over the requested time because m_frameTime is 1/time, e.g.
		// time 2 adds half of each frame's seconds.
		m_currTime += Time.deltaTime * m_frameTime;
		
		if(m_currTime >= 1f)
		{
			m_complete = true;
			m_backGround.GetComponent<Collider>().enabled = false;
			
			FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.EndChatEffect);
			return;
		}
		
		if(m_in == true)
		{
			m_color.a = m_currTime;
			m_backGround.color = m_color;
		}
		else if(m_out == true)
		{
			m_color.a = m_maxValue - m_currTime;
			m_backGround.color = m_color;
		}
	}

	public void Reset()
	{
		m_color.a = 0;
		m_backGround.color = m_color;
	}

	public void SetEffect(float time, bool whiteIn, bool whiteOut, bool blackIn, bool blackOut)
	{		
		m_complete = false;
		m_backGround.GetComponent<Collider>().enabled = true;

        m_frameTime = 1f / time;
		m_currTime = 0f;

		m_in = false;
		m_out = false;
		
		// Only the first true flag applies, in the order whiteIn, blackIn, whiteOut, blackOut;
		// with none set the colour stays as it was and alpha never changes.
		if(whiteIn == true)
		{
			m_color = Color.white;
			m_color.a = 0;
			m_in = true;
		}
		else if(blackIn == true)
		{
			m_color = Color.black;
			m_color.a = 0;
			m_in = true;
		}
		else if(whiteOut == true)
		{
			m_color = Color.white;
			m_color.a = m_maxValue;
			m_out = true;
		}
		else if(blackOut == true)
		{
			m_color = Color.black;
			m_color.a = m_maxValue;
			m_out = true;
		}
		
		m_backGround.color = m_color;
	}

	public bool IsComplete()
	{
		return m_complete;
	}
}
