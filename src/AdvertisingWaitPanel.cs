/*
 * Shows a three-second countdown while Unity Ads initializes, then hides itself and asks the
 * advertising panel to refresh. The OK button instead hides it and closes that panel.
 */
using UnityEngine;

public class AdvertisingWaitPanel : FFMonoBehaviour
{
    public CustomLabel m_waitLabel;
    public CustomLabel m_waitFailLabel; 
    public CustomButton m_okButton; 
    private int m_second; 

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);

        if (active) 
        {
            m_waitLabel.SetActive(true);
            m_waitFailLabel.SetActive(false);
            m_okButton.SetActive(false);

            // Starting at 3, the next three ticks show 2, 1 and 0, and the fourth tick closes the
            // panel.
            m_second = 3; 
            m_waitLabel.SetTextScriptArgument(m_second);

            UnityAdsHelper.Init();
        }
    }

    public override void UpdateOneSecond()
    {
        if (m_second <= 0)
        {
            SetActive(false);
            AdvertisingPanel.Instance.Refresh(); 
            return; 
        }

        m_second--;
        m_waitLabel.SetTextScriptArgument(m_second); 
    }

    public void OKButton()
    {
        SetActive(false);
        AdvertisingPanel.Instance.ClosePanel(); 
    }
}
