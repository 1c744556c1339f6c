/*
 * Keeps the shop's refresh counters, last refresh time and per-category discounted items as one
 * binary record under the key NewShopSaveData, mirrored to and from an XML node.
 * FirstSettingAfterPlay must run before the getters, since they read m_saveData without loading
 * it. Most setters instead reload the record, change one field and save it straight back, so the
 * cached copy matches the stored one. GoogleSaveData and GoogleLoadData turn the record into a
 * Shop element with Category and Item children, and back again.
 */
using UnityEngine;
using System.Xml;

[System.Serializable]
public class ShopSaveData
{
	public int 		_freeShopRefreshNum;
	public int		_useGoldRefresh;
	public int		_useCrystalRefresh;
	public bool		_enableRefresh;
	public TimeData _lastRefreshShopTime;
	/// <summary>
	/// Indexed first by ShopCategory value, then by slot; empty slots are null.
	/// </summary>
	public EventShopData[][] _eventShopList;

	public int				freeShopRefreshNum { get { return _freeShopRefreshNum; } }
	public int				useRefresh { get { return _useGoldRefresh; } }
	public int				useCrystalRefresh { get { return _useCrystalRefresh; } }
	public bool				enableRefresh { get {return _enableRefresh;} }
	public TimeData		lastRefreshShopTime { get { return _lastRefreshShopTime; } }
	public EventShopData[][]		eventShopList { get {return _eventShopList;} }
}

[System.Serializable]
public class EventShopData
{
	public int _shopIndex;
	public int _discount;
	public int _sellNum;

	/// <summary>
	/// Copies the three values field by field rather than sharing the reference.
	/// </summary>
	public void CopyData(EventShopData originData)
	{
		_shopIndex = originData._shopIndex;
		_discount = originData._discount;
		_sellNum = originData._sellNum;
	}
}
public class ShopData 
{
	private ShopSaveData	m_saveData;

	public ShopData()
	{
	}
	/// <summary>
	/// Removes anything stored under the ShopSaveData and NumShopRefreshCrystal keys, then loads or
	/// creates the current record.
	/// </summary>
	public void FirstSettingAfterPlay()
	{
		if(Util.IsBinaryFormat("ShopSaveData") == true)
		{
			Util.DeleteBinaryFormat("ShopSaveData");
		}
		if(Util.IsBinaryFormat("NumShopRefreshCrystal") == true)
		{
			Util.DeleteBinaryFormat("NumShopRefreshCrystal");
		}

		m_saveData = LoadShopData();
	}

	
	public void GoogleSaveData(ref XmlDocument doc, ref XmlNode rootNode)
	{
		XmlElement element = doc.CreateElement("Shop");
		element.SetAttribute("FreeNum", m_saveData._freeShopRefreshNum.ToString());
		element.SetAttribute("GoldNum", m_saveData._useGoldRefresh.ToString());
		element.SetAttribute("CrystalNum", m_saveData._useCrystalRefresh.ToString());
		element.SetAttribute("Refresh", m_saveData._enableRefresh.ToString());
		element.SetAttribute("Time", m_saveData._lastRefreshShopTime.totalSeconds.ToString());

		// The Category Index attribute holds the enum name, which GoogleLoadData reads back with
		// Enum.Parse.
		for(int i = 0; i < m_saveData._eventShopList.Length; i++)
		{
			XmlElement subElement = doc.CreateElement("Category");
			subElement.SetAttribute("Index",((ShopCategory)i).ToString());

			for(int j = 0; j < m_saveData._eventShopList[i].Length; j++)
			{
				// Null slots are not written, so the saved items are packed together.
				if(m_saveData._eventShopList[i][j] == null)
					continue;

				XmlElement item = doc.CreateElement("Item");
				item.SetAttribute("Index", m_saveData._eventShopList[i][j]._shopIndex.ToString());
				item.SetAttribute("Discount", m_saveData._eventShopList[i][j]._discount.ToString());
				item.SetAttribute("SellNum", m_saveData._eventShopList[i][j]._sellNum.ToString());

				subElement.AppendChild(item);
			}

			element.AppendChild(subElement);
		}

		rootNode.AppendChild(element);
	}


	public void GoogleLoadData(XmlNode rootNode)
	{
		// Deleting the local record first makes LoadShopData below start from fresh defaults,
		// which the XML values then overwrite. If there is no Shop node, the method returns with
		// the local record already gone and m_saveData unchanged.
		Util.DeleteBinaryFormat("NewShopSaveData");

		XmlNode shopNode = rootNode.SelectSingleNode("Shop");
		if(shopNode == null)
			return;

		ShopSaveData shopSaveData = LoadShopData();
		
		foreach(XmlAttribute attribute in shopNode.Attributes)
		{
			switch(attribute.Name)
			{
			case "FreeNum":
				shopSaveData._freeShopRefreshNum = int.Parse(attribute.Value);
				break;
			case "GoldNum":
				shopSaveData._useGoldRefresh = int.Parse(attribute.Value);
				break;
			case "CrystalNum":
				shopSaveData._useCrystalRefresh = int.Parse(attribute.Value);
				break;
			case "Refresh":
				shopSaveData._enableRefresh = bool.Parse(attribute.Value);
				break;
			case "Time":
				shopSaveData._lastRefreshShopTime.totalSeconds = int.Parse(attribute.Value);
				break;
			default : 
				Debug.LogError("No Name!!!");
				break;
			}
		}

		for(int i = 0; i < shopNode.ChildNodes.Count; i++)
		{
			XmlNode category = shopNode.ChildNodes[i];

			// Reads the first attribute of the Category element, which GoogleSaveData writes as
			// Index.
			ShopCategory categoryNum = (ShopCategory)System.Enum.Parse(typeof(ShopCategory),shopNode.ChildNodes[i].Attributes[0].Value);
			
			for(int j = 0; j < category.ChildNodes.Count; j++)
			{
				EventShopData item = new EventShopData();

				foreach(XmlAttribute attribute in category.ChildNodes[j].Attributes)
				{
					switch(attribute.Name)
					{
					case "Index":	
						item._shopIndex = int.Parse(attribute.Value);
						break;
					case "Discount":
						item._discount = int.Parse(attribute.Value);
						break;
					case "SellNum":
						item._sellNum = int.Parse(attribute.Value);
						break;
					default : 
						Debug.LogError("No Name!!!");
						break;
					}
				}
				
				// Items go into slots in their XML order, so items saved from slots 0 and 2 come
				// back in slots 0 and 1.
				shopSaveData._eventShopList[(int)categoryNum][j] = item;
			}
		}

		
		m_saveData = shopSaveData;
		SaveShopData(shopSaveData);
	}


	public void SaveShopData(ShopSaveData saveData)
	{
		Util.SaveBinaryFormat("NewShopSaveData", saveData);
	}

	public ShopSaveData LoadShopData()
	{
		object loadData = Util.LoadBinaryFormat("NewShopSaveData");

		// With no stored record, the default has 3 free refreshes, refresh enabled, zero paid
		// refreshes and an empty 12-slot array for each category index from None up to 7; this
		// default is saved at once.
		if(loadData == null)
		{
			ShopSaveData saveData = new ShopSaveData();
			saveData._freeShopRefreshNum = 3;
			saveData._enableRefresh = true;
			saveData._eventShopList = new EventShopData[8][];

			for(ShopCategory index = ShopCategory.None; (int)index < 8; index++)
			{
				saveData._eventShopList[(int)index] = new EventShopData[12];
			}
			
			SaveShopData(saveData);
			return saveData;
		}

		return (ShopSaveData)loadData;
	}


	#region ShopRefresh
	public void SetEnableRefresh(bool enableRefresh)
	{
		// Each setter in this region reloads the stored record before changing it, so the change
		// is made to what is in storage and m_saveData is replaced by that copy.
		m_saveData = LoadShopData();
		m_saveData._enableRefresh = enableRefresh;
		SaveShopData(m_saveData);
	}
	public void ResetRefresh()
	{
		m_saveData = LoadShopData();
		m_saveData._freeShopRefreshNum = 3;
		m_saveData._useGoldRefresh = 0;
		m_saveData._useCrystalRefresh = 0;
		SaveShopData(m_saveData);
	}
	public void UseFreeRefreshNum()
	{
		m_saveData = LoadShopData();
		m_saveData._freeShopRefreshNum--;
		SaveShopData(m_saveData);
	}

	public void UseRefreshNum()
	{
		m_saveData = LoadShopData();
		m_saveData._useGoldRefresh++;
		SaveShopData(m_saveData);
	}
	public void UseCrystalRefreshNum()
	{
		m_saveData = LoadShopData();
		m_saveData._useCrystalRefresh++;
		SaveShopData(m_saveData);
	}
	public void SetLastRefreshTime(TimeData time)
	{
		m_saveData = LoadShopData();
		m_saveData._lastRefreshShopTime = time;
		SaveShopData(m_saveData);
	}
	#endregion


	#region eventShop
	public int GetEventShopNum(ShopCategory category)
	{
		// Returns the slot count of the category (12 for a fresh record), not the number of filled
		// slots.
		return m_saveData._eventShopList[(int)category].Length;
	}

	public void ResetEventShop()
	{
		for(ShopCategory index = ShopCategory.None; (int)index < 8; index++)
		{
			for(int i = 0; i < m_saveData._eventShopList[(int)index].Length; i++)
			{
				m_saveData._eventShopList[(int)index][i] = null;
			}
		}
		SaveShopData(m_saveData);
	}

	public void AddEventShop(ShopCategory category, int arrayIndex, int shopIndex, int discount, int num)
	{
		// The bound is checked against the cached record before it is reloaded; a larger index is
		// logged and ignored.
		if(arrayIndex >= m_saveData._eventShopList[(int)category].Length)
		{
			Debug.Log(string.Format("AffEventShop is Failed!! arrayIndex={0}", arrayIndex));
			return;
		}
			
		m_saveData = LoadShopData();
		EventShopData shopData = new EventShopData();
		shopData._shopIndex = shopIndex;
		shopData._discount = discount;
		shopData._sellNum = num;

		m_saveData._eventShopList[(int)category][arrayIndex] = shopData;
		SaveShopData(m_saveData);
	}


	public EventShopData[] GetEventShopList(ShopCategory category)
	{
		return m_saveData._eventShopList[(int)category];
	}

	public int GetEventShopSellNum(ShopCategory category, int arrayIndex)
	{
		// The slot must be filled, because a null entry would throw when its _sellNum is read.
		m_saveData = LoadShopData();
		EventShopData shopData = m_saveData._eventShopList[(int)category][arrayIndex];
		return shopData._sellNum;
	}

	public void BuyShop(ShopCategory category, int arrayIndex)
	{
		m_saveData = LoadShopData();
		EventShopData shopData = m_saveData._eventShopList[(int)category][arrayIndex];

		// Lowers the slot's remaining stock by one and saves the record, so 3 becomes 2.
		shopData._sellNum--;
		m_saveData._eventShopList[(int)category][arrayIndex] = shopData;
		SaveShopData(m_saveData);
	}

	public ShopSaveData GetShopSaveData()
	{
		return m_saveData;
	}
	#endregion
}
