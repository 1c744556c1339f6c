/*
 * Gives the player fixed amounts of gold, soul and crystal read from XML attributes. It shows what
 * was gained in an OK message box, and it completes when the player presses OK. ParseAction stores
 * the amounts through AddAssets, and StartAction builds the message from the non-zero amounts and
 * applies all three changes to the inventory.
 */
using UnityEngine;
using Extensions;
using System.Xml;


public class AssetsAction : QuestAction
{
    
    private int m_gold;
    private int m_soul;
    private int m_crystal;

    public AssetsAction()
    {
        
    }
    /// <summary>
    /// An absent attribute leaves that amount at 0; int.Parse throws on non-numeric text, and
    /// negative values pass through as written.
    /// </summary>
    public override void ParseAction(XmlNode node, QuestParent questBase, string phaseName)
    {
        int gold = 0;
        int soul = 0;
        int crystal = 0;

        foreach (XmlAttribute variable in node.Attributes)
        {
            switch (variable.Name)
            {
                case "Gold":
                    gold = int.Parse(variable.Value);
                    break;
                case "Soul":
                    soul = int.Parse(variable.Value);
                    break;
                case "Crystal":
                    crystal = int.Parse(variable.Value);
                    break;
                default:
                    Debug.Log(string.Format("Invalid Parse Assets Error! {0}" , variable.Name));
                    break;
            }
        }

        AddAssets(gold, soul, crystal);
    }

    public override void StartAction()
    {

        GameObject messageBox = ResourceManager.Instance.ClonePrefab("MessageBoxOK", Vector3.zero);
        // Only non-zero amounts are listed. Example: gold 100, soul 0, crystal 5 gives "Gold 100
        // Crystal 5" followed by the fixed suffix; with all three at zero only the suffix remains.
        string explain = string.Empty;
        if (m_gold != 0)
            explain += string.Format("Gold {0}", m_gold);

        if (m_soul != 0)
            explain += string.Format(" Soul {0}", m_soul);

        if( m_crystal != 0)
            explain += string.Format(" Crystal {0}", m_crystal);

        explain += " 획득 하셨습니다.";

        messageBox.GetComponent<MessageBoxOK>().SetExplain(explain);


        // The inventory changes as the box opens, before OK is pressed, and every call runs even
        // for a zero amount.
        UserInfo.Instance.invenData.ChangeGold(m_gold);
        UserInfo.Instance.invenData.ChangeSoul(m_soul);
        UserInfo.Instance.invenData.ChangeCrystal(m_crystal);

    }

    /// <summary>
    /// Any other message is ignored, so the action keeps running until the OK button message
    /// arrives.
    /// </summary>
    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        if (msg != ActionEventMessage.ClickMessageOKButton)
            return;

        CompleteAction();
    }

    public override string GetDetailExplain()
    {
        return string.Format("재화를 획득 하였습니다.");
    }

    /// <summary>
    /// Replaces the previous amounts rather than adding to them.
    /// </summary>
    public void AddAssets(int gold, int soul, int crystal)
    {
        m_gold = gold;
        m_soul = soul;
        m_crystal = crystal;
    }
}
