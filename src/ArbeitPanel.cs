/*
 * Lists every arbeit slot. Refresh rebuilds the grid with one ArbeitingList row per saved slot,
 * and the other arbeit panels call it after they change a slot. AddArbeitSlot refuses at five
 * slots and otherwise opens the slot purchase panel.
 */
using UnityEngine;

public class ArbeitPanel : GuiPanel
{
    public ArbeitListPanel m_arbeitListPanel; 

    public UIGrid m_arbiteListGrid; 
    public ArbeitEndPanel m_arbeitEndPanel; 
    public ArbeitAddSlotPanel m_arbeitAddSLotPanel; 

    public void OpenPanel()
    {
        ShowPanel(); 
        Refresh(); 
    }

    public override void ClosePanel()
    {
        base.ClosePanel();

        Util.RemoveGridChild(m_arbiteListGrid); 
    }

    public void Refresh()
    {
        // Old rows are removed first, so repeated Refresh calls do not stack duplicate rows.
        Util.RemoveGridChild(m_arbiteListGrid);
        
        int arbeitNum = UserInfo.Instance.arbeitData.LoadArbeitNum(); 
        for (int i = 0; i < arbeitNum; i++)
        {
            GameObject gameObject = ResourceManager.Instance.ClonePrefab("ArbeitingList"); 
            ArbeitingList arbeitingList = gameObject.GetComponent<ArbeitingList>();

            ArbeitSaveData saveData = UserInfo.Instance.arbeitData.LoadArbeitData(i); 
            arbeitingList.SetArbeit(i, saveData) ; 

            Util.AddGridChild(gameObject, m_arbiteListGrid); 
        }

        m_arbiteListGrid.repositionNow = true; 
    }

    public void AddArbeitSlot()
    {
        // Five slots is the cap; at five or more, only the MaxArbeitNum popup shows.
        if (UserInfo.Instance.arbeitData.LoadArbeitNum() >= 5)
        {
            PopupInfo.Instance.SetTextIndex("MaxArbeitNum");
            return; 
        }
        m_arbeitAddSLotPanel.OpenPanel(); 
    }

    public void ArbeitExit()
    {
        ClosePanel();
    }
}
