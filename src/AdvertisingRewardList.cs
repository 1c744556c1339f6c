/*
 * Shows one entry of a fixed 25-entry advertising reward table and grants it. SetAdvertising turns
 * a zero-based index into an item name and quantity, shows them in the item icon, and labels the
 * entry with its one-based number. SetRecieve toggles the received marker. RecieveReward adds
 * whatever item and count the icon currently holds to the inventory, so SetAdvertising must run
 * before it. An index outside 0–24 matches no case and leaves item index 0 with count 0.
 */
using UnityEngine;

public class AdvertisingRewardList : FFMonoBehaviour
{
    public ItemIcon m_itemIcon;
    public CustomLabel m_numRewardLabel;
    public UISprite m_recieveRewardSprite;

    public void SetAdvertising(int arrayIndex)
    {
        // The label shows a one-based number, so index 0 shows 1 and index 24 shows 25.
        m_numRewardLabel.SetTextScriptArgument(arrayIndex + 1);

        int itemIndex = 0;
        int itemNum = 0;
        // The table runs in five groups of five. Each group opens with gold, then soul at half the
        // gold amount, both rising group by group (3000/1500, 10000/5000, 30000/15000,
        // 50000/25000, 100000/50000). Each group ends with two other items and then a summon item.
        switch (arrayIndex)
        {
            case 0:
                itemIndex = Util.ChangeFromItemNameToItemIndex("Gold");
                itemNum = 3000;
                break;
            case 1:
                itemIndex = Util.ChangeFromItemNameToItemIndex("Soul");
                itemNum = 1500;
                break;
            case 2:
                itemIndex = Util.ChangeFromItemNameToItemIndex("BlueRune");
                itemNum = 1;
                break;
            case 3:
                itemIndex = Util.ChangeFromItemNameToItemIndex("SkillStone");
                itemNum = 2;
                break;
            case 4:
                itemIndex = Util.ChangeFromItemNameToItemIndex("Summon3");
                itemNum = 1;
                break;
            
            case 5:
                itemIndex = Util.ChangeFromItemNameToItemIndex("Gold");
                itemNum = 10000;
                break;
            case 6:
                itemIndex = Util.ChangeFromItemNameToItemIndex("Soul");
                itemNum = 5000;
                break;
            case 7:
                itemIndex = Util.ChangeFromItemNameToItemIndex("GreenRune");
                itemNum = 1;
                break;
            case 8:
                itemIndex = Util.ChangeFromItemNameToItemIndex("Crystal");
                itemNum = 3;
                break;
            case 9:
                itemIndex = Util.ChangeFromItemNameToItemIndex("SummonRandom4");
                itemNum = 1;
                break;

            case 10:
                itemIndex = Util.ChangeFromItemNameToItemIndex("Gold");
                itemNum = 30000;
                break;
            case 11:
                itemIndex = Util.ChangeFromItemNameToItemIndex("Soul");
                itemNum = 15000;
                break;
            case 12:
                itemIndex = Util.ChangeFromItemNameToItemIndex("ActionPointPotion");
                itemNum = 1;
                break;
            case 13:
                itemIndex = Util.ChangeFromItemNameToItemIndex("EnhanceCancelPotion");
                itemNum = 1;
                break;
            case 14:
                itemIndex = Util.ChangeFromItemNameToItemIndex("Summon4");
                itemNum = 1;
                break;

            case 15:
                itemIndex = Util.ChangeFromItemNameToItemIndex("Gold");
                itemNum = 50000;
                break;
            case 16:
                itemIndex = Util.ChangeFromItemNameToItemIndex("Soul");
                itemNum = 25000;
                break;
            case 17:
                itemIndex = Util.ChangeFromItemNameToItemIndex("DungeonPotal");
                itemNum = 3;
                break;
            case 18:
                itemIndex = Util.ChangeFromItemNameToItemIndex("RebirthStone");
                itemNum = 1;
                break;
            case 19:
                itemIndex = Util.ChangeFromItemNameToItemIndex("SummonRandom5");
                itemNum = 1;
                break;

            case 20:
                itemIndex = Util.ChangeFromItemNameToItemIndex("Gold");
                itemNum = 100000;
                break;
            case 21:
                itemIndex = Util.ChangeFromItemNameToItemIndex("Soul");
                itemNum = 50000;
                break;
            case 22:
                itemIndex = Util.ChangeFromItemNameToItemIndex("MasuDungeonPotal");
                itemNum = 1;
                break;
            case 23:
                itemIndex = Util.ChangeFromItemNameToItemIndex("SummonSelect4");
                itemNum = 1;
                break;
            case 24:
                itemIndex = Util.ChangeFromItemNameToItemIndex("Summon5");
                itemNum = 1;
                break;
        }
        // The icon stores this index and count, and RecieveReward reads them back from it, so the
        // icon is the only record of which reward this row grants.
        m_itemIcon.SetIcon(itemIndex, itemNum, null);
    }

    public void SetRecieve(bool recieve)
    {
        // True shows the received marker; false hides it.
        m_recieveRewardSprite.gameObject.SetActive(recieve);
    }

    public void RecieveReward()
    {
       // Uses the icon's stored item index and count. Without a prior SetAdvertising call, it adds
       // whatever the icon last held.
       UserInfo.Instance.invenData.AddItem(m_itemIcon._itemIndex, m_itemIcon._itemNum);
    }
}
