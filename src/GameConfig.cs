/*
 * Loads enhancement material tables from an XML resource and serves the item list for a given
 * group and level. Awake publishes the instance and loads the file, so GetEnhanceMaterial only has
 * data after that Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class GameConfig : FFMonoBehaviour
{
    static GameConfig instance;
    
    List<Dictionary<int, List<ItemAssets>>> m_enhanceMaterialList = new List<Dictionary<int, List<ItemAssets>>>();

    public static GameConfig Instance
    {
        get { return instance; }
    }

    public override void Awake()
    {
        base.Awake();

        instance = this;

        SettingEnhanceSetting("GameData/GameConfig/EnhanceSetting");
    }

    public void SettingEnhanceSetting(string scriptName)
    {
        TextAsset textasset = Resources.Load(scriptName) as TextAsset;

        if (textasset == null)
        {
            Debug.Log(string.Format("{0}.xml file is null!!", scriptName));
            return;
        }


        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textasset.text);
        XmlNode rootNode = doc.SelectSingleNode("ROOT");

        // Expected shape is ROOT, then Enhance elements holding material elements whose first
        // attribute is the integer level key, with item children giving a name and count as first
        // and second attributes; attributes are read by position.
        foreach (XmlNode enhanceNode in rootNode.ChildNodes)
        {
            if (enhanceNode.Name != "Enhance")
            {
                if (enhanceNode.Name != "#comment")
                {
                    Debug.Log(string.Format("Invalid SettingEnhanceSetting {0}", enhanceNode.Name));
                }

                // Comments are skipped silently and other names are logged and skipped, but only
                // at this level.
                continue;
            }

            Dictionary<int, List<ItemAssets>> enhanceGroup = new Dictionary<int, List<ItemAssets>>();
            // Each Enhance element adds one group, so a group's array index is its position among
            // the Enhance elements.
            m_enhanceMaterialList.Add(enhanceGroup);

            foreach (XmlNode materialNode in enhanceNode.ChildNodes)
            {
                int key = int.Parse(( materialNode.Attributes[0].Value));
                List<ItemAssets> itemAssets = new List<ItemAssets>();

                foreach (XmlNode itemNode in materialNode.ChildNodes)
                {
                    ItemAssets assets = new ItemAssets();
                    assets._itemIndex = Util.ChangeFromItemNameToItemIndex(itemNode.Attributes[0].Value);
                    assets._num = int.Parse(itemNode.Attributes[1].Value);
                    itemAssets.Add(assets);
                }

                // Dictionary.Add throws on a repeated level key within one group.
                enhanceGroup.Add(key, itemAssets);                
            }            
        }
    }

    public List<ItemAssets> GetEnhanceMaterial(int arrayIndex, int level)
    {        
        return m_enhanceMaterialList[arrayIndex][level];
    }
}
