/*
 * Builds combination recipes from every resource in a folder, one recipe per XML text asset,
 * stored under the asset's name. Each file's ROOT children are read in order. A Cost node sets the
 * gold price, and each Material node adds one required item whose index is converted from an item
 * name. Unknown nodes and attributes are logged and skipped. TeamList.SetGain later compares a
 * recipe's materials with the inventory to decide whether an unowned unit is locked.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

/////////////////////////////////////////////////////////////////
// 조합 데이터베이스
/////////////////////////////////////////////////////////////////
public class CombinationScript
{
    // 기본 제료 정보
    public int _gold;
    public List<MaterialData> _materialList = new List<MaterialData>();

    public static void LoadScript(string folderName, Dictionary<string, CombinationScript> list)
    {

        // Every loaded object is cast to TextAsset, so any other asset type in the folder makes
        // the cast throw.
        UnityEngine.Object[] txtAsset = Resources.LoadAll(folderName);
        for (int i = 0; i < txtAsset.Length; ++i)
        {
            TextAsset textAsset = (TextAsset)txtAsset[i];
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(textAsset.text);
            XmlNode rootNode = xmlDoc.SelectSingleNode("ROOT");

            CombinationScript script = new CombinationScript();

            for (int j = 0; j < rootNode.ChildNodes.Count; ++j)
            {
                XmlNode node1 = rootNode.ChildNodes[j];
                switch (node1.Name)
                {
                    // If a file has several Cost nodes, the last Gold value read is kept.
                    case "Cost":
                        {
                            for (int k = 0; k < node1.Attributes.Count; ++k)
                            {
                                XmlAttribute att = node1.Attributes[k];
                                switch (att.Name)
                                {
                                    case "Gold":
                                        script._gold = int.Parse(att.Value);
                                        break;
                                    default:
                                        Debug.Log(string.Format("CombiantionScript attribute name is Invalid! name={0}", att.Name));
                                        break;
                                }
                            }
                        }
                        break;
                    // A Material node with a missing ItemIndex or Num keeps 0 for that field but
                    // is still added to the list.
                    case "Material":
                        {
                            MaterialData data = new MaterialData();

                            for (int k = 0; k < node1.Attributes.Count; ++k)
                            {
                                XmlAttribute att = node1.Attributes[k];

                                switch (att.Name)
                                {
                                    case "ItemIndex":
                                        data._itemIndex = Util.ChangeFromItemNameToItemIndex(att.Value);
                                        break;
                                    case "Num":
                                        data._num = int.Parse(att.Value);
                                        break;
                                    default:
                                        Debug.Log(string.Format("CombiantionScript attribute name is Invalid! name={0}", att.Name));
                                        break;
                                }
                            }

                            script._materialList.Add(data);
                        }
                        break;
                    default:
                        Debug.Log(string.Format("CombiantionScript node name is Invalid! name={0}", node1.Name));
                        break;
                }
            }

            // Dictionary.Add throws if two assets in the folder share a name.
            list.Add(textAsset.name, script);
        }
    }
}
