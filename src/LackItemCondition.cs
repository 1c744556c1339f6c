/*
 * The inverse of HaveItemCondition: satisfied while the inventory lacks the item requirements read
 * from XML. Parsing splits the child elements into typed requirements and a RewardAssets bundle in
 * the same way. The flag is recomputed at Init and on each GainItem message, so it can turn false
 * after an item is gained, and CheckSatisfyConditionYet evaluates the current inventory whenever
 * it is called.
 */
using System;
using System.Collections.Generic;
using System.Xml;


public class LackItemCondition : ActiveCondition
{
    RewardAssets                            m_assets;
    /// <summary>
    /// Amount per item type; a non-empty map takes precedence over m_assets in CheckAssets.
    /// </summary>
    Dictionary<ItemType, int>               m_typeList = new Dictionary<ItemType, int>();
    
    public LackItemCondition()
    {

    }

    public override void ParseCondition(System.Xml.XmlNode conditionNode)
    {
        RewardAssets    assets = new RewardAssets();

        for (int i = 0; i < conditionNode.ChildNodes.Count; ++i)
        {
            int         num = 0;
            string      itemName = string.Empty;
            ItemType    type = ItemType.None;
            XmlNode     attrNode = conditionNode.ChildNodes[i];

            for (int j = 0; j < attrNode.Attributes.Count; ++j)
            {
                XmlAttribute attr = attrNode.Attributes[j];
                switch(attr.Name)
                {
                    case "ItemIndex":
                        itemName = attr.Value;
                        break;
                        
                    case "Type":
                        // A Type of None leaves the element treated as a named item.
                        type = (ItemType)(int)Enum.Parse(typeof(ItemType), attr.Value);
                        break;

                    case "Num":
                        num = int.Parse(attr.Value);
                        break;

                    default:
                        UnityEngine.Debug.Log(string.Format("Invalid ParseFirstClearReward {0}", attr.Name));
                        break;
                }
            }

            if (type != ItemType.None)
            {
                // Repeated Type values make Dictionary.Add throw.
                AddItemType(type, num);
            }
            else
            {
                assets.AddItem(Util.ChangeFromItemNameToItemIndex(itemName), num);
            }
        }

        SetTargetItem(assets);
    }

    public override void Init()
    {
        m_satisfyCondition = CheckAssets();
    }

    public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
    {
        // Only GainItem triggers re-evaluation here; other inventory changes are seen only through
        // CheckSatisfyConditionYet.
        switch (msg)
        {
            case ActionEventMessage.GainItem:
                m_satisfyCondition = CheckAssets();
                break;
        }
    }


    public override bool    CheckSatisfyConditionYet()
    {
        bool    bResult = CheckAssets();

        return bResult;
    }

    bool    CheckAssets()
    {
        if (m_typeList.Count != 0)
        {
            Dictionary<ItemType, int>.Enumerator enumerator = m_typeList.GetEnumerator();

            while (enumerator.MoveNext())
            {
                // Holding any single typed requirement is enough to fail, so the condition is
                // satisfied only when none of them is held.
                if (UserInfo.Instance.invenData.IsHaveItem(enumerator.Current.Key, enumerator.Current.Value))
                    return false;
            }

            return true;
        }

        // Without typed requirements, the condition is satisfied when the inventory check on the
        // whole bundle fails.
        if (UserInfo.Instance.invenData.IsHaveItem(m_assets))
            return false;

        return true;
    }

    public void    SetTargetItem(RewardAssets assets)
    {
        m_assets = assets;
    }

    public void AddItemType(ItemType type, int num)
    {
        m_typeList.Add(type, num);
    }
}
