/*
 * Confirms buying one more arbeit slot for crystals. OpenPanel works out the price from the
 * current slot count and shows it, flagged as lacking when it can't be afforded. YesButton checks
 * again, spends the crystals, adds a slot and refreshes the town arbeit panel. YesButton relies on
 * the m_numCrystal value set by OpenPanel.
 */
using UnityEngine;

public class ArbeitAddSlotPanel : GuiPanel
{
    int m_numCrystal; 
    public ItemIcon m_itemIcon; 

    public void OpenPanel()
    {
        ShowPanel(); 

        int currArbeitNumIncrease = UserInfo.Instance.arbeitData.GetArbeitNum(); 
        int crystalItemIndex = Util.ChangeFromItemNameToItemIndex("Crystal"); 

        // The price is ten times the square of the current slot count, capped at 200: 3 slots cost
        // 90, 4 cost 160, and 5 would cost 250 but are capped to 200.
        m_numCrystal = currArbeitNumIncrease * currArbeitNumIncrease * 10; 
        if (m_numCrystal > 200)
        {
            m_numCrystal = 200; 
        }

        m_itemIcon.SetIcon(crystalItemIndex, m_numCrystal, null);
        if (UserInfo.Instance.invenData.IsHaveItem(crystalItemIndex, m_numCrystal) == false)
        {
            m_itemIcon.LackAsset(true);
        }
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    public void YesButton()
    {
        int crystalItemIndex = Util.ChangeFromItemNameToItemIndex("Crystal");
        // Checked again at confirm time, so a shortfall still stops the purchase and shows the
        // LackAssets popup.
        if (UserInfo.Instance.invenData.IsHaveItem(crystalItemIndex, m_numCrystal) == false)
        {
            PopupInfo.Instance.SetTextIndex("LackAssets");
            return;
        }

        UserInfo.Instance.invenData.UseItem(crystalItemIndex, m_numCrystal); 
        UserInfo.Instance.arbeitData.AddArbeit();

        SoundManager.Instance.PlayActionSound("LevelUp");

        TownScene.Instance.m_arbeitPanel.Refresh(); 

        ClosePanel(); 
    }

    public void NoButton()
    {
        ClosePanel(); 
    }
}
