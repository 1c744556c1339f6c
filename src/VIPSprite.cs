/*
 * Shows a VIP badge and a label with the remaining days while the player's VIP status applies, and
 * hides both otherwise. The check runs once at Start and again each time a UseItem action event
 * arrives, so using an item refreshes the badge; all other messages are ignored.
 */
using UnityEngine;

public class VIPSprite : FFMonoBehaviour 
{
    public UISprite m_vipsprite;
    public CustomLabel m_remainDayLabel;

	public void Start() 
    {
        CheckVIP();
	}
	
    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        switch (msg)
        {
            case ActionEventMessage.UseItem:
                CheckVIP();
                break;
        }
    }

    void CheckVIP()
    {
        if (UserInfo.Instance.playerData.IsApplyVip())
        {
            m_vipsprite.gameObject.SetActive(true);
            m_remainDayLabel.SetActive(true);
            m_remainDayLabel.SetTextScriptArgument(UserInfo.Instance.playerData.GetRemainVipDay());
        }
        else
        {
            m_vipsprite.gameObject.SetActive(false);
            m_remainDayLabel.SetActive(false);
        }
    }
}
