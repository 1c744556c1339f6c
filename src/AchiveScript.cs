/*
 * Loads achievement definitions from an XML text resource into a dictionary keyed by AchiveIndex.
 * LoadScript reads each child of ROOT and passes it to LoadXmlData. LoadXmlData builds one
 * AchiveScript holding an ordered list of AchiveList steps. Each step has a count, a quest index
 * and a RewardAssets filled from its child item nodes. Nodes without a defined AchiveIndex are
 * dropped, and CopyData duplicates an existing script step by step.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Xml;

public class AchiveScript
{
    public AchiveIndex _achiveIndex;
    public string _name;
    public List<AchiveList> _listAchive = new List<AchiveList>();

    public void Reset()
    {
        _achiveIndex = AchiveIndex.None;
        _name = string.Empty;
        _listAchive.Clear();
    }

    /// <summary>
    /// Appends copies of the source steps without clearing this list, so any entries already
    /// present remain; Reset clears them first. Each copied step gets its own reward object, filled
    /// through RewardAssets.Copy.
    /// </summary>
    public void CopyData(AchiveScript data)
    {
        _achiveIndex = data._achiveIndex;
        _name = data._name;

        for (int i = 0; i < data._listAchive.Count; ++i)
        {
            AchiveList acl = new AchiveList();
            acl._num = data._listAchive[i]._num;
            acl._questIndex = data._listAchive[i]._questIndex;
            RewardAssets.Copy(acl._clearReward, data._listAchive[i]._clearReward);

            _listAchive.Add(acl);
        }
    }

    /// <summary>
    /// The text asset must exist and contain a ROOT element. Setting XmlResolver to null stops the
    /// parser from resolving external entities or DTDs. Dictionary.Add throws if two nodes carry
    /// the same AchiveIndex.
    /// </summary>
    public static void LoadScript(string fileName, Dictionary<AchiveIndex, AchiveScript> list)
    {
        TextAsset txtAsset = Resources.Load(fileName) as TextAsset;

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(txtAsset.text);
        XmlNode rootNode = xmlDoc.SelectSingleNode("ROOT");
        for (int i = 0; i < rootNode.ChildNodes.Count; ++i)
        {
            XmlNode node = rootNode.ChildNodes[i];
            AchiveScript script = LoadXmlData(node);

            if (script == null)
            {
                continue;
            }

            list.Add(script._achiveIndex, script);
        }
    }

    /// <summary>
    /// Returns null when the node has no AchiveIndex attribute or its value is not an enum member
    /// name; for example, AchiveIndex="Foo" leaves achiveIndex at None. Step and item attributes go
    /// through int.Parse, which throws on non-numeric text, and a missing attribute stays 0.
    /// </summary>
    private static AchiveScript LoadXmlData(XmlNode node)
    {
        AchiveIndex achiveIndex = AchiveIndex.None;

        for (int j = 0; j < node.Attributes.Count; ++j)
        {
            XmlAttribute att = node.Attributes[j];

            switch (att.Name)
            {
                case "AchiveIndex":
                    {
                        if (Enum.IsDefined(typeof(AchiveIndex), att.Value) == true)
                        {
                            achiveIndex = (AchiveIndex)Enum.Parse(typeof(AchiveIndex), att.Value);
                        }
                        else
                        {
                                // Skips to the next attribute, so achiveIndex stays None unless
                                // another AchiveIndex attribute sets it.
                                continue;
                        }
                    }
                    break;
                default:
                    Debug.Log(string.Format("Invalid Attribute name={0}", att.Name));
                    break;
            }
        }

        if(achiveIndex == AchiveIndex.None)
        {
            return null;
        }

        AchiveScript script = new AchiveScript();
        script.Reset();
        script._achiveIndex = achiveIndex;

        foreach (XmlNode node2 in node.ChildNodes)
        {
            AchiveList acl = new AchiveList();
            acl.Reset();

            foreach (XmlAttribute att in node2.Attributes)
            {
                switch (att.Name)
                {
                    case "Num":
                        acl._num = int.Parse(att.Value);
                        break;
                    case "QuestIndex":
                        acl._questIndex = int.Parse(att.Value);
                        break;
                    default:
                        Debug.Log(string.Format("Invalid Attribute name={0}", att.Name));
                        break;
                }
            }

            // Each grandchild node is one reward item; a step with no grandchildren keeps the
            // empty reward left by Reset.
            foreach (XmlNode node3 in node2.ChildNodes)
            {
                int itemIndex = 0;
                int itemNum = 0;

                foreach (XmlAttribute att in node3.Attributes)
                {
                    switch (att.Name)
                    {
                        case "ItemIndex":
                            itemIndex = int.Parse(att.Value);
                            break;
                        case "ItemNum":
                            itemNum = int.Parse(att.Value);
                            break;
                        default:
                            Debug.Log(string.Format("Invalid Attribute name={0}", att.Name));
                            break;
                    }
                }

                acl._clearReward.AddItem(itemIndex, itemNum);
            }

            script._listAchive.Add(acl);
        }

        return script;
    }
}

public class AchiveList
{
    public int _num;
    public int _questIndex;
    public RewardAssets _clearReward = new RewardAssets();

    public void Reset()
    {
        _num = 0;
        _questIndex = 0;
        _clearReward.Reset();
    }
}
