/*
 * Runs the shop editing scene, keeping every shop entry in memory keyed by index name and handing
 * out free shop indices. It routes the load, add, copy, remove and save buttons to its panels and
 * writes the whole list back to the shop script XML. Awake publishes the instance and fills the
 * index pool. Start then loads the existing shop scripts, removes their indices from the pool and
 * adds default entries for skill books and soul stones that lack one. The selected entry is
 * tracked by its index name, and the info panel edits that entry in place.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;

public class ShopToolScene : FFMonoBehaviour
{
	/// <summary>
	/// Set in Awake; null before that.
	/// </summary>
	private static ShopToolScene instance;

	// Member Field!!
    public ShopToolShopInfo m_shopInfo;

    /// <summary>
    /// The entry the add panel pre-fills from when copying; AddData resets it to null.
    /// </summary>
    public ShopScript m_copyData;

    public ShopToolAddPanel m_addPanel;
    public ShopToolLoadPanel m_loadPanel;
    public ShopToolItemLoadPanel m_itemLoadPanel;

    /// <summary>
    /// Sorted by index name, which is also the order entries are saved in.
    /// </summary>
    SortedDictionary<string, ShopScript> m_shopList = new SortedDictionary<string, ShopScript>();
    /// <summary>
    /// Free shop indices in ascending order; GenerateIndex takes from the front.
    /// </summary>
    List<int> m_shopIndexPool = new List<int>();

	/// <summary>
	/// Key of the selected entry; empty means nothing is selected.
	/// </summary>
	string m_currShopIndexName = string.Empty;

	// Member Method!!
	public static ShopToolScene Instance
	{
		get { return instance; }
	}

	public override void Awake()
	{
		base.Awake();
	
		instance = this;

		ResourceManager.Instance.LoadAllPrefab();

		// Indices 1 through 49999 start free, and Start removes those already in use.
		for (int i = 1; i < 50000; ++i)
		{
			m_shopIndexPool.Add(i);
		}
	}

	void Start()
	{
        foreach (KeyValuePair<int, ShopScript> pair in ScriptManager.Instance.GetShopScriptList())
        {
            ShopScript currData = pair.Value;
            
            ShopScript copyData = new ShopScript();
            copyData = currData;

            // A repeated index name in the loaded list makes Add throw.
            m_shopList.Add(currData._shopIndexName, currData);
            // Removing used indices keeps GenerateIndex from handing them out again.
            m_shopIndexPool.Remove(copyData._shopIndex);
        }

        List<ItemScript> skillbookList = ScriptManager.Instance.GetItemListByType(ItemType.SkillBook);
        for (int i = 0; i < skillbookList.Count; ++i)
        {
            ItemScript itemScript = skillbookList[i];

            int requireScript = 50;
            ShopCategory shopType = ShopCategory.TrainingToken;
            int requireToken = Util.ChangeFromItemNameToItemIndex("TrainingToken");

            // A skill book defaults to costing 50 TrainingToken for one book, e.g. a book with
            // index name X becomes TrainingToken X_1. An existing entry of that name is kept, and
            // no index is taken for it.
            string name = string.Format("{0} {1}_{2}", shopType, itemScript._itemIndexName, 1);
            if (m_shopList.ContainsKey(name))
            {
                continue;
            }

            ShopScript shopScript = new ShopScript();
            shopScript._shopIndex = GenerateIndex();
            shopScript._shopIndexName = name;
            shopScript._shopCategory = shopType;
            shopScript._requireIndex = requireToken;
            shopScript._requireNum = requireScript;
            shopScript._buyIndex = itemScript._itemIndex;
            shopScript._buyNum = 1;
            shopScript._openShop = true;

            m_shopList.Add(name, shopScript);
        }

        List<ItemScript> soulstoneList = ScriptManager.Instance.GetItemListByType(ItemType.SoulStone);
        for (int i = 0; i < soulstoneList.Count; ++i)
        {
            ItemScript itemScript = soulstoneList[i];

            int requireScript = 0;
            ShopCategory shopType = ShopCategory.CleanupToken;
            int requireToken = Util.ChangeFromItemNameToItemIndex("CleanupToken");

            // Soul stones cost CleanupToken by grade: High 50, Grade5 44, Grade4 and Grade3 36,
            // Grade2 20, Grade1 12. Unique stones cost 50 MasuToken, legend stones get no entry,
            // and any other drop type keeps a cost of 0. For example, a Grade2 stone X becomes
            // CleanupToken X_1 costing 20.
            switch (itemScript._dropType)
            {
                case ItemDropType.LegendSoulStone:
                {
                    continue;
                }
                case ItemDropType.UniqueSoulStone:
                {
                    shopType = ShopCategory.MasuToken;
                    requireToken = Util.ChangeFromItemNameToItemIndex("MasuToken");
                    requireScript = 50;
                }
                    break;
                case ItemDropType.HighSoulStone:
                {
                    requireScript = 50;
                }
                    break;
                case ItemDropType.Grade5:
                {
                    requireScript = 44;
                }
                    break;
                case ItemDropType.Grade4:
                {
                    requireScript = 36;
                }
                    break;
                case ItemDropType.Grade3:
                {
                    requireScript = 36;
                }
                    break;
                case ItemDropType.Grade2:
                {
                    requireScript = 20;
                }
                    break;
                case ItemDropType.Grade1:
                {
                    requireScript = 12;
                }
                    break;
            }

            string name = string.Format("{0} {1}_{2}", shopType, itemScript._itemIndexName, 1);
            if (m_shopList.ContainsKey(name))
            {
                continue;
            }

            ShopScript shopScript = new ShopScript();
            shopScript._shopIndex = GenerateIndex();
            shopScript._shopIndexName = name;
            shopScript._shopCategory = shopType;
            shopScript._requireIndex = requireToken;
            shopScript._requireNum = requireScript;
            shopScript._buyIndex = itemScript._itemIndex;
            shopScript._buyNum = 1;
            shopScript._openShop = true;

            m_shopList.Add(name, shopScript);
        }
    }
	
	void LoadButton()
	{
		// With no entries there is nothing to list; otherwise the selection and info panel are
		// cleared before the load panel opens.
		if (m_shopList.Count == 0)
		{
			return;
		}

		m_currShopIndexName = string.Empty;

        m_shopInfo.Reset();

        m_loadPanel.OpenPanel();
    }

	public void SaveButton()
	{
		// Pending edits in the info panel are written into the selected entry first, so the save
		// includes them.
		ShopScript shopScript = GetCurrShopData();
		if (shopScript != null)
		{
			m_shopInfo.SetData(ref shopScript);
        }

        TextAsset textAsset = Resources.Load("GameData/ShopScriptList") as TextAsset;
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(textAsset.text);
        XmlNode xmlRootNode = xmlDoc.SelectSingleNode("ROOT");

        // Only the ROOT node of the stored file is reused. RemoveAll clears its children and
        // attributes, so the file is rebuilt entirely from m_shopList.
        xmlRootNode.RemoveAll();

        foreach (KeyValuePair<string, ShopScript> pair in m_shopList)
        {
            ShopScript data = pair.Value;

            XmlElement element = xmlDoc.CreateElement("ShopScript");

            element.SetAttribute("Index", string.Format("{0}", data._shopIndex));
            element.SetAttribute("IndexName", string.Format("{0}", data._shopIndexName));
            element.SetAttribute("Category", string.Format("{0}", data._shopCategory));
            element.SetAttribute("RequireIndex", string.Format("{0}", data._requireIndex));
            element.SetAttribute("RequireNum", string.Format("{0}", data._requireNum));
            element.SetAttribute("BuyIndex", string.Format("{0}", data._buyIndex));
            element.SetAttribute("BuyNum", string.Format("{0}", data._buyNum));

            // OpenShop is written only when false; open entries omit the attribute.
            if (!data._openShop)
            {
                element.SetAttribute("OpenShop", string.Format("{0}", data._openShop));
            }

            xmlRootNode.AppendChild(element);
        }

        // The relative path is resolved against the current working directory.
        xmlDoc.Save("Assets/Resources/GameData/ShopScriptList.xml");
    }

	public void RemoveButton()
	{
		// Does nothing without a selection; the removed entry's index is not returned to the pool.
		if (!m_shopList.ContainsKey(m_currShopIndexName))
		{
			return;
		}
		
		m_shopList.Remove(m_currShopIndexName);

		m_currShopIndexName = string.Empty;

        m_shopInfo.Reset();
    }

    public void CopyButton()
    {
        ShopScript data = GetCurrShopData();
        if (data == null)
        {
            return;
        }

        // The selected entry becomes the copy source that AddButton passes to the add panel.
        m_copyData = data;

        AddButton();
    }

	void AddButton()
	{
		m_currShopIndexName = string.Empty;

        m_shopInfo.Reset();

        // m_copyData stays set from CopyButton until AddData clears it; when null, the add panel
        // opens with empty item labels.
        m_addPanel.OpenPanel(m_copyData);
    }

	public void SelectData(string shopIndexName)
	{
		// Unknown names are ignored, and the selection stays as it was.
		if (!m_shopList.ContainsKey(shopIndexName))
		{
			return;
		}

		ShopScript shopScript = m_shopList[shopIndexName];
		m_currShopIndexName = shopScript._shopIndexName;
		
		m_shopInfo.ShowData(ref shopScript);
	}

    public void AddData(int shopIndex, string requireItem, string buyItem, int buyNum)
    {
        // The name is "<require> <buy>_<count>", e.g. TrainingToken, X and 3 give TrainingToken
        // X_3. An existing name is logged, and the reserved index stays unused.
        string shopIndexName = string.Format("{0} {1}_{2}", requireItem, buyItem, buyNum);

        if (m_shopList.ContainsKey(shopIndexName))
        {
            Debug.Log(string.Format("Duplicate Shop, {0}", shopIndexName));
            return;
        }

        // The new entry becomes the selection and is shown in the info panel below.
        m_currShopIndexName = shopIndexName;

        ShopScript shopScript = new ShopScript();
        shopScript.Reset();

        m_copyData = null;

        shopScript._shopIndex = shopIndex;
        shopScript._shopIndexName = shopIndexName;
        // The category comes from the required item's name, so it must be a ShopCategory name or
        // Enum.Parse throws.
        shopScript._shopCategory = (ShopCategory)Enum.Parse(typeof(ShopCategory), requireItem);
        shopScript._requireIndex = Util.ChangeFromItemNameToItemIndex(requireItem);
        shopScript._buyIndex = Util.ChangeFromItemNameToItemIndex(buyItem);
        shopScript._buyNum = buyNum;
                
        m_shopList.Add(shopIndexName, shopScript);
        
        m_shopInfo.ShowData(ref shopScript);
    }

    public int GenerateIndex()
    {
        // Hands out the lowest free index; an empty pool makes the indexer throw.
        int index = m_shopIndexPool[0];
        m_shopIndexPool.RemoveAt(0);

        return index;
    }

    public ShopScript GetCurrShopData()
	{
		if (!m_shopList.ContainsKey(m_currShopIndexName))
		{
			return null;
		}

		return m_shopList[m_currShopIndexName];
	}

    public ShopScript GetShopScript(string key)
    {
        if (!m_shopList.ContainsKey(key))
        {
            return null;
        }
        
        return m_shopList[key];
    }

    public SortedDictionary<string, ShopScript> GetShopScriptList()
    {
        // Returns the live dictionary, so a caller's changes affect the scene's data.
        return m_shopList;
    }
}
