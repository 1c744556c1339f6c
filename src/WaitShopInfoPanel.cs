/*
 * Waiting dialog with a 10-second countdown. SetActive(true) restarts the count at 10.
 * UpdateOneSecond lowers it each second and switches to the failure view at zero, showing the fail
 * text and enabling OK. Once the count is at zero, ticks do nothing.
 */
using UnityEngine;

public class WaitShopInfoPanel : FFMonoBehaviour
{
	private int m_remainTime;

	public CustomLabel m_text;
	public CustomLabel m_failText;
	public CustomButton m_okButton;

	public override void UpdateOneSecond()
	{
		if(m_remainTime <= 0)
		{
			return;
		}
		m_remainTime--;
		if(m_remainTime <= 0)
		{
			SetFail();
		}
		m_text.SetTextScriptArgument(m_remainTime);
	}

	public void SetActive(bool active)
	{
		if(active)
		{
			m_remainTime = 10;
		}
		// Every call, even when hiding, resets the view to the counting state with OK disabled.
		m_text.SetActive(true);
		m_text.SetTextScriptArgument(m_remainTime);
		m_failText.SetActive(false);
		m_okButton.SetEnable(false);
		gameObject.SetActive(active);
	}

	public void SetFail()
	{
		m_text.SetActive(false);
		m_failText.SetActive(true);
		m_okButton.SetEnable(true);
	}

	public void SetEnableButton(bool enable)
	{
		m_okButton.SetEnable(enable);
	}

	public void WaitShopOK()
	{
		gameObject.SetActive(false);
	}
}
