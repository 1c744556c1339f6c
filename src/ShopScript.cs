using UnityEngine;

using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// One shop offer: pay RequireNum of the require item, get BuyNum of the buy item. Filled from one
/// ShopScript element of the shop table (the form ShopToolScene saves).
/// </summary>
public class ShopScript
{
	public int			_shopIndex;			//상점 인덱스
	public string		_shopIndexName;		//상점 인덱스 이름
	public ShopCategory	_shopCategory;		//상점 분류
	public int			_requireIndex;		//지불 아이템
	public int			_requireNum;		//지불 개수
	public int			_buyIndex;			//구매 아이템
	public int			_buyNum;			//구매 개수
	public bool			_openShop;			//판매 여부

	/// <summary>
	/// These are the values of attributes that are absent from the table.
	/// </summary>
	public void Reset()
	{
		_shopIndex		= 0;
		_shopIndexName	= string.Empty;
		_shopCategory	= ShopCategory.None;
		_requireIndex	= 0;
		_requireNum		= 0;
		_buyIndex		= 0;
		_buyNum			= 0;
		// 저장할 때 OpenShop 속성이 없으면 판매중이다.
		_openShop		= true;
	}

	//--------------------------------------------------------
	//상점 스크립트 로드
	public static void LoadScript(string fileName, Dictionary<int, ShopScript> list, Dictionary<ShopCategory, List<ShopScript> > listByCategory)
	{
		// Resources.Load gives null for a missing file, so asset.text then throws.
		TextAsset asset = Resources.Load(fileName) as TextAsset;

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(asset.text);

		XmlNode root = doc.SelectSingleNode("ROOT");

		foreach(XmlNode node in root.ChildNodes)
		{
			ShopScript script = new ShopScript();
			script.Reset();

			foreach(XmlAttribute attr in node.Attributes)
			{
				switch(attr.Name)
				{
				case "Index":
					// int.Parse and bool.Parse throw on a malformed value.
					script._shopIndex = int.Parse(attr.Value);
					break;
				case "IndexName":
					script._shopIndexName = attr.Value;
					break;
				case "Category":
					// Enum.Parse is case-sensitive and throws on an unknown category name.
					script._shopCategory = (ShopCategory)Enum.Parse(typeof(ShopCategory), attr.Value);
					break;
				case "RequireIndex":
					script._requireIndex = int.Parse(attr.Value);
					break;
				case "RequireNum":
					script._requireNum = int.Parse(attr.Value);
					break;
				case "BuyIndex":
					script._buyIndex = int.Parse(attr.Value);
					break;
				case "BuyNum":
					script._buyNum = int.Parse(attr.Value);
					break;
				case "OpenShop":
					script._openShop = bool.Parse(attr.Value);
					break;
				default:
					Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
					break;
				}
			}

			// Add throws on a duplicate Index, so the duplicate never reaches listByCategory.
			list.Add(script._shopIndex, script);

			// A category list is made on first use and keeps file order.
			if(listByCategory.ContainsKey(script._shopCategory) == false)
				listByCategory[script._shopCategory] = new List<ShopScript>();

			listByCategory[script._shopCategory].Add(script);
		}
	}
}
