/*
 * Loads item definitions from an XML resource, builds each item's display name and explanation,
 * and files every item into four collections the caller supplies. LoadScript walks the children of
 * ROOT, and LoadXmlData turns each node's attributes into a new ItemScript that starts from
 * Reset's defaults. LoadScript then fills in the text by item type: soul stones from a unit name
 * and a tier digit, skill books from the referenced skill, and every other item from text keys
 * built from its IndexName. Before it runs, ScriptManager must already supply texts, units, skills
 * and the current language.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ItemScript 
{
	/// <summary>
	/// Key in the index dictionary, so each item's value must be unique.
	/// </summary>
	public int _itemIndex;
	/// <summary>
	/// Key in the by-name dictionary. For soul stones it holds a unit name, an underscore and a
	/// tier digit.
	/// </summary>
	public string _itemIndexName;
	public string _itemName;
	
	public bool _enableSell;
	public ItemDropType _dropType;
	public int _price;
	public ItemType _itemType;
	public bool _dontRemove;
	
	public int _skillIndex;
	public string _icon;

	public int _nextGradeItem;

	public bool _enableUse;
	public ItemActionType _actionType;
	
	public string _explain;
	
	/// <summary>
	/// LoadXmlData calls this first, so any attribute missing from a node keeps these defaults.
	/// </summary>
	public void Reset()
	{
		_itemIndex = 0;
		_itemIndexName = string.Empty;
		_itemName = string.Empty;
		

		_enableSell = false;
		_dropType = ItemDropType.Grade1;
		_price = 0;
		_itemType = ItemType.None;
		_dontRemove = false;

		_skillIndex = 0;
		_icon = string.Empty;

		_nextGradeItem = 0;

		_enableUse = false;
		_actionType = ItemActionType.None;
		
		_explain = string.Empty;
	}

	/// <summary>
	/// Copies all fourteen fields one by one, leaving this instance with the same values as the
	/// source.
	/// </summary>
	public void CopyData(ItemScript data)
	{
		this._itemIndex = data._itemIndex;
		this._itemIndexName = data._itemIndexName;
		this._itemName = data._itemName;
		
		
		this._enableSell = data._enableSell;
		this._dontRemove = data._dontRemove;
		this._dropType = data._dropType;
		this._price = data._price;
		this._itemType = data._itemType;

		this._skillIndex = data._skillIndex;
		this._icon = data._icon;

		this._nextGradeItem = data._nextGradeItem;

		this._enableUse = data._enableUse;
		this._actionType = data._actionType;
		
		this._explain = data._explain;			
	}

	/// <summary>
	/// Fetches the eight soul-stone text templates once before the loop. The collections are added
	/// to and never cleared, so a repeated Index or IndexName makes Add throw and stops the load
	/// partway.
	/// </summary>
	public static void LoadScript(string fileName, Dictionary<ItemDropType,List<ItemScript>> listByGrade, Dictionary<ItemType,List<ItemScript>> listByType, Dictionary<int, ItemScript> list, SortedDictionary<string, ItemScript> listByIndexName)
	{
		string soulStone = ScriptManager.Instance.GetText ("SoulStone");
		string soulStoneExplain = ScriptManager.Instance.GetText ("SoulStoneExplain");
		
		string highSoulStone = ScriptManager.Instance.GetText ("HighSoulStone");
		string highSoulStoneExplain = ScriptManager.Instance.GetText ("HighSoulStoneExplain");
		
		string uniqueSoulStone = ScriptManager.Instance.GetText ("UniqueSoulStone");
		string uniqueSoulStoneExplain = ScriptManager.Instance.GetText ("UniqueSoulStoneExplain");
		
		string legendSoulStone = ScriptManager.Instance.GetText ("LegendSoulStone");
		string legendSoulStoneExplain = ScriptManager.Instance.GetText ("LegendSoulStoneExplain");
		
		TextAsset xmlText = Resources.Load(fileName) as TextAsset;
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(xmlText.text);
		XmlNode xmlDB = xmlDoc.SelectSingleNode("ROOT");
		
		// Every child node of ROOT becomes one item, in document order.
		for(int i=0; i<xmlDB.ChildNodes.Count; i++)
		{          
			XmlNode node = xmlDB.ChildNodes[i];
			ItemScript itemScript = LoadXmlData (node);

            if (itemScript._itemType == ItemType.SoulStone)
            {
                // Example: IndexName "Knight_4" gives unitName "Knight" and stone 4; only the
                // single character after the first underscore is parsed. A name with no underscore
                // keeps the empty name and explanation from Reset.
                int index = itemScript._itemIndexName.IndexOf("_");
                if (index != -1)
                {
                    string unitName = itemScript._itemIndexName.Substring(0, index);
                    // Throws if the character after the underscore is not a digit.
                    int stone = int.Parse(itemScript._itemIndexName.Substring(index + 1, 1));

                    if (unitName == "Player")
                    {
                        // Player soul stones use the literal token "%p" instead of a looked-up
                        // unit name.
                        unitName = "%p";
                    }
                    else
                    {
                        UnitScript unitScript = ScriptManager.Instance.GetUnitScriptByUnitIndexName(unitName);
                        unitName = unitScript._unitName;
                    }
                    // For these three languages each text is a format template whose {0} takes the
                    // unit name. Other languages put the unit name directly in front of the text,
                    // with no separator.
                    if ( ScriptManager.Instance.languageIndex == LanguageIndex.Chinese_ch ||
						 ScriptManager.Instance.languageIndex == LanguageIndex.Chinese_th ||
						 ScriptManager.Instance.languageIndex == LanguageIndex.English  )
                    {
                        // Tiers 3 to 6 each select their own template; any other digit leaves the
                        // name and explanation empty.
                        if (stone == 3)
                        {
                            itemScript._itemName = string.Format(soulStone, unitName);
                            itemScript._explain = string.Format(soulStoneExplain, unitName);
                        }
                        else if (stone == 4)
                        {
                            itemScript._itemName = string.Format(highSoulStone, unitName);
                            itemScript._explain = string.Format(highSoulStoneExplain, unitName);
                        }
                        else if (stone == 5)
                        {
                            itemScript._itemName = string.Format(uniqueSoulStone, unitName);
                            itemScript._explain = string.Format(uniqueSoulStoneExplain, unitName);
                        }
                        else if (stone == 6)
                        {
                            itemScript._itemName = string.Format(legendSoulStone, unitName);
                            itemScript._explain = string.Format(legendSoulStoneExplain, unitName);
                        }
                    }
                    else
                    {
                        if (stone == 3)
                        {
                            itemScript._itemName = string.Format("{0}{1}", unitName, soulStone);
                            itemScript._explain = string.Format("{0}{1}", unitName, soulStoneExplain);
                        }
                        else if (stone == 4)
                        {
                            itemScript._itemName = string.Format("{0}{1}", unitName, highSoulStone);
                            itemScript._explain = string.Format("{0}{1}", unitName, highSoulStoneExplain);
                        }
                        else if (stone == 5)
                        {
                            itemScript._itemName = string.Format("{0}{1}", unitName, uniqueSoulStone);
                            itemScript._explain = string.Format("{0}{1}", unitName, uniqueSoulStoneExplain);
                        }
                        else if (stone == 6)
                        {
                            itemScript._itemName = string.Format("{0}{1}", unitName, legendSoulStone);
                            itemScript._explain = string.Format("{0}{1}", unitName, legendSoulStoneExplain);
                        }
                    }
                }
            }
            else if (itemScript._itemType == ItemType.SkillBook)
            {
                // The name comes from the SkillBookExplain template filled with the skill name.
                // The explanation uses SkillBookLearn with the skill type's text, looked up by the
                // enum value's name, and the skill name.
                SkillScript skillScript = ScriptManager.Instance.GetSkillScript(itemScript._skillIndex);
                itemScript._itemName = string.Format(ScriptManager.Instance.GetText("SkillBookExplain"), skillScript._skillName);

                string strSkillType = ScriptManager.Instance.GetText(string.Format("{0}",skillScript._skillType));
                itemScript._explain = string.Format(ScriptManager.Instance.GetText("SkillBookLearn"), strSkillType, skillScript._skillName);
            }
            else
            {
                // Text keys come from IndexName, for example "Potion" and "PotionExplain".
                itemScript._itemName = ScriptManager.Instance.GetText(itemScript._itemIndexName);
                itemScript._explain = ScriptManager.Instance.GetText(string.Format("{0}Explain",itemScript._itemIndexName));
            }

			list.Add (itemScript._itemIndex,itemScript);

			// Grade and type lists are created the first time a key appears, then every item is
			// added once to each.
			if( listByGrade.ContainsKey( itemScript._dropType ) == false )
			{
				List<ItemScript> listItem = new List<ItemScript>();
				listByGrade[ itemScript._dropType ] = listItem;
			}
			
			if( listByType.ContainsKey( itemScript._itemType ) == false )
			{
				List<ItemScript> listItem = new List<ItemScript>();
				listByType[ itemScript._itemType ] = listItem;
			}
			
			listByGrade[ itemScript._dropType ].Add( itemScript );
			listByType[ itemScript._itemType ].Add( itemScript );

			listByIndexName.Add(itemScript._itemIndexName, itemScript);
		}
	}
	
	/// <summary>
	/// Attribute names are matched exactly; unknown names are logged and skipped. Bad values make
	/// int.Parse, bool.Parse or Enum.Parse throw, and Enum.Parse here is case-sensitive.
	/// </summary>
	static ItemScript LoadXmlData(XmlNode node)
	{
		ItemScript itemScript = new ItemScript();
		itemScript.Reset ();
		for(int i =0; i<node.Attributes.Count;i++)
		{
			XmlAttribute attr = node.Attributes[i];
			switch(attr.Name)
			{
			case "Index":
				itemScript._itemIndex = int.Parse(attr.Value);
				break;
				
			case "IndexName":
				itemScript._itemIndexName = attr.Value;
				break;
				
			case "EnableSell":
				itemScript._enableSell = bool.Parse(attr.Value);
				break;
				
			case "Type":
				itemScript._itemType = (ItemType) System.Enum.Parse(typeof(ItemType),attr.Value);
				break;
				
			case "DropType":
				itemScript._dropType = (ItemDropType)System.Enum.Parse(typeof(ItemDropType),attr.Value);
				break;
				
			case "DontRemove":
				itemScript._dontRemove = bool.Parse(attr.Value);
				break;
				
			case "Price":
				itemScript._price = int.Parse (attr.Value);
				break;
				
			case "SkillIndex":
				itemScript._skillIndex = int.Parse (attr.Value);
				break;
				
			case "Icon":
				itemScript._icon = attr.Value;
				break;
				
			case "NextGradeItem":
				itemScript._nextGradeItem = int.Parse (attr.Value);
				break;
				
			case "EnableUse":
				itemScript._enableUse = bool.Parse(attr.Value);
				break;
				
			case "ActionType":
				itemScript._actionType = (ItemActionType) System.Enum.Parse(typeof(ItemActionType),attr.Value);
				break;
				
			default:
			{
				UnityEngine.Debug.Log( string.Format("Invalid Attribute name={0}",attr.Name) );
				break;
			}
			}
		}
		return itemScript;
	}
}
