/*
 * Builds a quest from its XML data. LoadQuest looks up the quest script, loads the XML text asset
 * named by its index name, creates the QuestBase and passes the ROOT children to ParseRootNode.
 * ActiveCondition children become condition objects, and the elements inside each Phase become
 * actions filed under that phase's Name attribute. Both kinds are instantiated by a type name made
 * from the element name plus a suffix.
 */
using UnityEngine;
using System.Xml;

public class QuestParser
{
    /// <summary>
    /// Reset to zero at the start of every LoadQuest.
    /// </summary>
    public static int numChat
    {
        get;
        set;
    }

    public static QuestBase LoadQuest(int questIndex)
    {
        QuestScript questScript = ScriptManager.Instance.GetQuestScript(questIndex);
        // Null when the index has no script; also null, with a log line, when the XML asset is
        // missing.
        if (questScript == null)
        {
            return null;
        }
        TextAsset questXml = Resources.Load(string.Format("GameData/Quest/{0}", questScript._questIndexName)) as TextAsset;
        if(questXml == null)
        {
            Debug.Log(string.Format("{0}.xml file is null!!", questScript._questIndexName));
            return null;
        }
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(questXml.text);

        XmlNode rootNode = doc.SelectSingleNode("ROOT");
        numChat = 0;

        QuestBase questBase = new QuestBase();
        questBase.Init(questScript._questName, questScript._questIndexName);
        questBase.SetQuestInfo(questScript);
        ParseRootNode(questBase, rootNode.ChildNodes);
        return questBase;
    }

    public static void ParseRootNode(QuestParent questBase, XmlNodeList list)
    {
        for( int i = 0; i < list.Count; ++i)
        {
            XmlNode node = list[i];
            if(node.Name == "ActiveCondition")
            {
                ParseActiveCondition(questBase, node.ChildNodes);
            }
            else if(node.Name == "Phase")
            {
                // Attribute Name#
                string attributeName = string.Empty;
                foreach (XmlAttribute att in node.Attributes)
                {
                    switch (att.Name)
                    {
                        case "Name":
                            attributeName = att.Value;
                            break;
                        default:
                            Debug.Log(string.Format("Invalid Phase!! {0}", att.Name));
                            break;
                    }
                }
                // Set ChildNodes
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    ParseChildNode(childNode, questBase, attributeName);
                }
            }
            else
            {
                // Unknown root elements are logged and skipped.
                Debug.Log(string.Format("Invalid Quest!! {0}{1}", questBase.questName, node.Name));
            }
        }
    }

    public static void ParseActiveCondition(QuestParent questBase, XmlNodeList list)
    {
        for(int i = 0; i < list.Count; ++i)
        {
            XmlNode node = list[i];
            // DOM names containing # belong to nodes such as #comment or #text, so comments and
            // text between elements are skipped.
            if(node.Name.IndexOf("#") != -1)
            {
                continue;
            }
            ActiveCondition activeCondition = null;
            // An element named X becomes an XCondition instance, which parses its own node and
            // initialises before it is added.
            Util.CreateInstanceToString<ActiveCondition>(ref activeCondition, string.Format("{0}{1}", node.Name, "Condition"));
            activeCondition.ParseCondition(node);
            activeCondition.Init();
            questBase.AddActiveCondition(activeCondition);
        }
    }

    public static void ParseChildNode(XmlNode node, QuestParent questBase, string phaseName)
    {
        if(node.Name.IndexOf("#") != -1)
        {
            return;
        }
        QuestAction questAction = null;
        // X becomes XAction. Init receives the parent before ParseAction reads the node, and the
        // action is then filed under phaseName.
        Util.CreateInstanceToString<QuestAction>(ref questAction, string.Format("{0}{1}", node.Name, "Action"));
        questAction.Init(questBase);
        questAction.ParseAction(node, questBase, phaseName);
        questBase.AddQuestAction(phaseName, questAction);
    }
    
}
