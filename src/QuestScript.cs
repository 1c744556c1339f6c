/*
 * Turns each child element of the quest table's ROOT into one QuestScript, with the clear reward
 * read from its ClearReward children. The quest name and explanation are not attributes; they are
 * looked up in ScriptManager's text by the index name. Each record is filed three ways: by quest
 * index, by index name and in the list for its type.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Design record of one quest, filled from one Quest element of the quest table (the form
/// QuestToolScene saves). What the quest does is in GameData/Quest/(index name).
/// </summary>
public class QuestScript
{
	public int			_questIndex;		//퀘스트 인덱스
	public string		_questIndexName;	//퀘스트 인덱스 이름
	public string		_questName;			//실제 이름
	public string		_explain;			//설명
	public QuestType	_type;				//퀘스트 타입
	public bool			_startQuest;		//시작 퀘스트 여부
	public bool			_enableReplay;		//다시 하기 가능 여부
	public bool			_directProcess;		//바로 진행 여부
	public RewardAssets	_clearReward	= new RewardAssets();	//클리어 보상

	/// <summary>
	/// The defaults an element gets for any attribute it leaves out.
	/// </summary>
	public void Reset()
	{
		_questIndex		= 0;
		_questIndexName	= string.Empty;
		_questName		= string.Empty;
		_explain		= string.Empty;
		_type			= QuestType.None;
		_startQuest		= false;
		_enableReplay	= false;
		_directProcess	= false;
		_clearReward.Reset();
	}

	/// <summary>
	/// RewardAssets.Copy builds new ItemAssets, so changing this copy's reward leaves the source's
	/// reward untouched.
	/// </summary>
	public void CopyData(QuestScript data)
	{
		_questIndex		= data._questIndex;
		_questIndexName	= data._questIndexName;
		_questName		= data._questName;
		_explain		= data._explain;
		_type			= data._type;
		_startQuest		= data._startQuest;
		_enableReplay	= data._enableReplay;
		_directProcess	= data._directProcess;
		RewardAssets.Copy(_clearReward, data._clearReward);
	}

	//--------------------------------------------------------
	//퀘스트 스크립트 로드
	public static void LoadScript(	string fileName,
									Dictionary<int, QuestScript> list,
									Dictionary<QuestType, List<QuestScript> > listByType,
									SortedDictionary<string, QuestScript> listByIndexName )
	{
		TextAsset asset = Resources.Load(fileName) as TextAsset;

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(asset.text);

		XmlNode root = doc.SelectSingleNode("ROOT");

		foreach(XmlNode node in root.ChildNodes)
		{
			QuestScript script = new QuestScript();
			script.Reset();

			foreach(XmlAttribute attr in node.Attributes)
			{
				switch(attr.Name)
				{
				case "QuestIndex":
					script._questIndex = int.Parse(attr.Value);
					break;
				case "QuestIndexName":
					script._questIndexName = attr.Value;
					break;
				case "Type":
					// Enum.Parse throws when the text is not a QuestType name.
					script._type = (QuestType)Enum.Parse(typeof(QuestType), attr.Value);
					break;
				case "StartQuest":
					script._startQuest = bool.Parse(attr.Value);
					break;
				case "EnableReplay":
					script._enableReplay = bool.Parse(attr.Value);
					break;
				case "DirectProcess":
					script._directProcess = bool.Parse(attr.Value);
					break;
				default:
					Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
					break;
				}
			}

			// ClearReward/ItemList 하나가 보상 아이템 하나
			foreach(XmlNode rewardNode in node.ChildNodes)
			{
				if(rewardNode.Name != "ClearReward")
				{
					Debug.Log(string.Format("Invalid XmlNode name={0}", rewardNode.Name));
					continue;
				}

				foreach(XmlNode itemNode in rewardNode.ChildNodes)
				{
					// An item without ItemIndex or ItemNum is added with 0 for that value.
					int itemIndex = 0;
					int itemNum = 0;
					foreach(XmlAttribute attr in itemNode.Attributes)
					{
						switch(attr.Name)
						{
						case "ItemIndex":
							itemIndex = int.Parse(attr.Value);
							break;
						case "ItemNum":
							itemNum = int.Parse(attr.Value);
							break;
						default:
							Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
							break;
						}
					}

					// AddItem adds the counts together when the same item index appears twice, so
					// items 5x2 and 5x3 become one entry of 5 with 5.
					script._clearReward.AddItem(itemIndex, itemNum);
				}
			}

			script._questName = ScriptManager.Instance.GetText(script._questIndexName);
			// The explanation key is the index name followed by "Explain", so "Hunt" reads
			// "HuntExplain".
			script._explain = ScriptManager.Instance.GetText(string.Format("{0}Explain", script._questIndexName));

			// Dictionary.Add throws on a repeated quest index or index name, so both must be
			// unique in the table.
			list.Add(script._questIndex, script);
			listByIndexName.Add(script._questIndexName, script);

			// The first quest of a type creates that type's list.
			if(listByType.ContainsKey(script._type) == false)
				listByType[script._type] = new List<QuestScript>();

			listByType[script._type].Add(script);
		}
	}
}
