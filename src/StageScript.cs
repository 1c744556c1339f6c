/*
 * Holds one stage's settings and per-difficulty rewards and builds them from an XML resource.
 * LoadScript walks the elements under ROOT and has LoadXmlData fill a freshly reset StageScript
 * from each element's attributes. LoadXmlData hands each child element's entries to the reward
 * readers, using the child's position as the difficulty slot. After parsing, the stage name is
 * looked up through ScriptManager's text table. Each script is then added to three caller-owned
 * collections, keyed by index, type and index name. IsExceptStory later checks a unit against the
 * stage's excluded members.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Xml;

#region 스테이지 스크립트
public class StageScript
{
	public int				_stageIndex;		//스테이지 인덱스
	public string			_stageIndexName;	//스테이지 이름
	public string			_stageName;			//실제 스테이지 이름
	public int				_nextStageIndex;	//다음 스테이지 인덱스
	public bool				_enableShowMap;		//맵 오픈 여부
	public bool				_enableRandom;		//맵 랜덤 생성 여부
	public StageType		_type;				//스테이지 타입
	public int				_maxEntry;			//입장 횟수
	/// <summary>
	/// Five reward slots, one per child position in the stage XML. The slot objects are created by
	/// Reset, so a StageScript must be Reset before the readers write into it.
	/// </summary>
	public StageRewardScript[]	_stageReward	= new StageRewardScript[5];	//스테이지 클리어 보상
	public int				_useActionPoint;	//입장시 사용되는 에너지 양
	public int				_useStamina;		//입장시 사용되는 스태미나 양
	public int				_monsterLevel;		//몬스터 평균 레벨
	/// <summary>
	/// Six excluded unit indexes, where 0 marks an empty slot.
	/// </summary>
	public int[]			_exceptMember	= new int[6];		//스테이지에 포함되지 않는 멤버들
	public int				_openTime;			//클리어 후 열리는 시간

	//--------------------------------------------------------
	//초기화
	public void Reset()
	{
		_stageIndex			= 0;
		_stageIndexName		= string.Empty;
		_stageName			= string.Empty;
		_nextStageIndex		= 0;
		_enableShowMap		= false;
		_enableRandom		= false;
		_type				= StageType.None;
		// The entry limit defaults to 1, not 0, when the XML gives no EntryMax.
		_maxEntry			= 1;

		_useActionPoint		= 0;		//입장시 사용되는 에너지 양
		_useStamina			= 0;		//입장시 사용되는 스태미나 양
		_monsterLevel		= 0;		//몬스터 평균 레벨
		_openTime			= 0;		//클리어 후 열리는 시간

		for(int i=0; i<_exceptMember.Length; ++i)
		{
			_exceptMember[i] = 0;		//스테이지에 포함되지 않는 멤버들
		}

		// Fresh StageRewardScript objects replace any existing ones, so Reset also discards
		// rewards loaded earlier.
		for(int i=0; i<_stageReward.Length; ++i)
		{
			StageRewardScript data = new StageRewardScript();
			data.Reset();
			_stageReward[i] = data;
		}
	}

	//--------------------------------------------------------
	//복사
	public void CopyData(StageScript data)
	{
		// Copies the plain fields and the excluded members element by element. _stageReward is not
		// copied, so this object keeps its own reward slots.
		_stageIndex			= data._stageIndex;
		_stageIndexName		= data._stageIndexName;
		_stageName			= data._stageName;
		_nextStageIndex		= data._nextStageIndex;
		_enableShowMap		= data._enableShowMap;
		_enableRandom		= data._enableRandom;
		_type				= data._type;
		_maxEntry			= data._maxEntry;
		_useActionPoint		= data._useActionPoint;		//입장시 사용되는 에너지 양
		_useStamina			= data._useStamina;			//입장시 사용되는 스태미나 양
		_monsterLevel		= data._monsterLevel;		//몬스터 평균 레벨
		_openTime			= data._openTime;			//클리어 후 열리는 시간

		for(int i=0; i<_exceptMember.Length; ++i)
		{
			_exceptMember[i] = data._exceptMember[i];	//스테이지에 포함되지 않는 멤버들
		}
	}

	//--------------------------------------------------------
	//스테이지 로드
	public static void LoadScript( 	string fileName,
									Dictionary<int, StageScript> list,
									Dictionary<StageType, List<StageScript> > listByType,
									SortedDictionary<string, StageScript> listByIndexName )
	{
		// Resources.Load gives null for a missing resource, and the as-cast gives null for an
		// asset that is not text; either way files.text throws.
		var files = Resources.Load(fileName) as TextAsset;
		
		XmlDocument xd = new XmlDocument();
		xd.LoadXml(files.text);
		
		XmlNode root = xd.SelectSingleNode("ROOT");
		
		// Each child of ROOT becomes one StageScript.
		for(int i=0; i<root.ChildNodes.Count; ++i)
		{
			XmlNode childNode = root.ChildNodes[i];
			
			StageScript script = LoadXmlData(childNode);
			// Needs ScriptManager.Instance set and its text tables loaded. A stage index name with
			// no text entry leaves _stageName null, and the name follows the language selected at
			// load time.
			script._stageName = ScriptManager.Instance.GetText(script._stageIndexName);

			// Dictionary.Add throws ArgumentException on a repeated stage index, and the same
			// holds for the index name below. Loading again into collections that were not emptied
			// fails here.
			list.Add(script._stageIndex, script);

			// The first stage of a type creates that type's list, and later stages of the type
			// append to it in file order.
			if(!listByType.ContainsKey(script._type))
			{
				List<StageScript> infoList = new List<StageScript>();
				listByType[script._type] = infoList;
			}

			listByType[script._type].Add(script);

			listByIndexName.Add(script._stageIndexName, script);
		}
	}

	//--------------------------------------------------------
	//스테이지 데이터 세팅
	private static StageScript LoadXmlData(XmlNode node)
	{
		StageScript script = new StageScript();
		// Reset runs first so that the reward slots exist and attributes absent from the XML keep
		// their defaults.
		script.Reset();
		
		//스테이지 기본 정보
		for(int i=0; i<node.Attributes.Count; ++i)
		{
			XmlAttribute xmlAttribute = node.Attributes[i];
			
			// Attribute names match case-sensitively, and an unknown name is only logged.
			// int.Parse, bool.Parse and Enum.Parse throw on malformed values, which aborts the
			// whole load.
			switch(xmlAttribute.Name)
			{
			case "StageIndex":				//스테이지 인덱스
				script._stageIndex = int.Parse(xmlAttribute.Value);
				break;
			case "StageIndexName":			//스테이지 이름
				script._stageIndexName = xmlAttribute.Value;
				break;
			case "Type":					//스테이지 타입
				script._type = (StageType)System.Enum.Parse(typeof(StageType), xmlAttribute.Value);
				break;
			case "EntryMax":				//입장 횟수
				script._maxEntry = int.Parse(xmlAttribute.Value);
				break;
			case "EnableRandom":			//스테이지 랜덤 생성 여부
				script._enableRandom = bool.Parse(xmlAttribute.Value);
				break;
			case "EnableShowMap":			//맵 오픈 여부
				script._enableShowMap = bool.Parse(xmlAttribute.Value);
				break;
			case "NextStageIndex":			//다음 스테이지 인덱스
				script._nextStageIndex = int.Parse(xmlAttribute.Value);
				break;
			case "ActionPoint":				//입장시 사용되는 에너지 양
				script._useActionPoint = int.Parse(xmlAttribute.Value);
				break;
			case "Stamina":					//입장시 사용되는 스태미나 양
				script._useStamina = int.Parse(xmlAttribute.Value);
				break;
			case "MonsterLevel":			//몬스터 평균 레벨
				script._monsterLevel = int.Parse(xmlAttribute.Value);
				break;
			case "OpenTime":				//클리어 후 열리는 시간
				script._openTime = int.Parse(xmlAttribute.Value);
				break;
			// ExceptMember0 through ExceptMember5 fill the six slots by number; any slot not given
			// stays 0, meaning empty.
			case "ExceptMember0":			//스테이지에 포함되지 않는 멤버들
				script._exceptMember[0] = int.Parse(xmlAttribute.Value);
				break;
			case "ExceptMember1":			//스테이지에 포함되지 않는 멤버들
				script._exceptMember[1] = int.Parse(xmlAttribute.Value);
				break;
			case "ExceptMember2":			//스테이지에 포함되지 않는 멤버들
				script._exceptMember[2] = int.Parse(xmlAttribute.Value);
				break;
			case "ExceptMember3":			//스테이지에 포함되지 않는 멤버들
				script._exceptMember[3] = int.Parse(xmlAttribute.Value);
				break;
			case "ExceptMember4":			//스테이지에 포함되지 않는 멤버들
				script._exceptMember[4] = int.Parse(xmlAttribute.Value);
				break;
			case "ExceptMember5":			//스테이지에 포함되지 않는 멤버들
				script._exceptMember[5] = int.Parse(xmlAttribute.Value);
				break;
			default:
				Debug.Log(string.Format("Invalid Attribute name={0}", xmlAttribute.Name));
				break;
			}
		}

		// Child position i is the difficulty slot, so the second child writes into
		// _stageReward[1]. Every child node counts, including an XML comment, and the child's own
		// element name is not checked. A sixth child with reward entries would index past the five
		// slots.
		for(int i=0; i<node.ChildNodes.Count; ++i) 
		{
			XmlNode childNode = node.ChildNodes[i];
			
			for(int j=0; j<childNode.ChildNodes.Count; ++j) 
			{
				XmlNode childChildNode = childNode.ChildNodes[j];

				// The grandchild's element name picks the reader; unknown names are logged and
				// skipped.
				switch(childChildNode.Name) 
				{
					case "ClearReward":
						LoadClearRewardXmlData(childChildNode, script, i);
						break;
					case "FirstClearReward":
						LoadFirstClearRewardXmlData(childChildNode, script, i);
						break;
					case "DropItem":
						LoadDropItemXmlData(childChildNode, script, i);
						break;
					case "SurelyItem":
						LoadSurelyItemXmlData(childChildNode, script, i);
						break;
					default:
						Debug.Log(string.Format("Invalid XmlNode name={0}", childChildNode.Name));
						break;
				}
			}
		}

		return script;
	}

	//--------------------------------------------------------
	//스테이지 데이터 세팅
	private static void LoadClearRewardXmlData(XmlNode node, StageScript script, int difficult)
	{
		for(int i=0; i<node.ChildNodes.Count; ++i)
		{
			XmlNode childNode = node.ChildNodes[i];
			// Only ItemList entries are read; anything else is logged and skipped.
			if(childNode.Name != "ItemList")
			{
				Debug.Log(string.Format("LoadClearRewardXmlData!! name={0}", childNode.Name));
				continue;
			}

			int itemIndex = 0;
			int itemNum = 0;

			for(int j=0; j<childNode.Attributes.Count; ++j)
			{
				XmlAttribute xmlAttribute = childNode.Attributes[j];
				switch(xmlAttribute.Name)
				{
				case "ItemIndex":				//아이템 인덱스
					itemIndex = int.Parse(xmlAttribute.Value);
					break;
				case "ItemNum":					//아이템 개수
					itemNum = int.Parse(xmlAttribute.Value);
					break;
				default:
					Debug.Log(string.Format("Invalid Attribute name={0}", xmlAttribute.Name));
					break;
				}
			}

			// Missing attributes leave 0, so an entry without ItemIndex or ItemNum, or with either
			// set to 0, is skipped rather than added.
			if(itemIndex == 0 || itemNum == 0)
			{
				Debug.Log(string.Format("LoadClearRewardXmlData!! itemIndex={0}, itemNum={1}", itemIndex, itemNum));
				continue;
			}

			// Each valid entry adds an item index and count to the clear reward of the given
			// difficulty slot.
			script._stageReward[difficult]._clearReward.AddItem(itemIndex, itemNum);
		}
	}

	//--------------------------------------------------------
	//스테이지 데이터 세팅
	private static void LoadFirstClearRewardXmlData(XmlNode node, StageScript script, int difficult)
	{
		// Parses entries exactly as LoadClearRewardXmlData does, but stores them in the slot's
		// first-clear reward instead.
		for(int i=0; i<node.ChildNodes.Count; ++i)
		{
			XmlNode childNode = node.ChildNodes[i];
			if(childNode.Name != "ItemList")
			{
				Debug.Log(string.Format("LoadClearRewardXmlData!! name={0}", childNode.Name));
				continue;
			}

			int itemIndex = 0;
			int itemNum = 0;

			for(int j=0; j<childNode.Attributes.Count; ++j)
			{
				XmlAttribute xmlAttribute = childNode.Attributes[j];
				switch(xmlAttribute.Name)
				{
				case "ItemIndex":				//아이템 인덱스
					itemIndex = int.Parse(xmlAttribute.Value);
					break;
				case "ItemNum":					//아이템 개수
					itemNum = int.Parse(xmlAttribute.Value);
					break;
				default:
					Debug.Log(string.Format("Invalid Attribute name={0}", xmlAttribute.Name));
					break;
				}
			}

			if(itemIndex == 0 || itemNum == 0)
			{
				Debug.Log(string.Format("LoadFirstClearRewardXmlData!! itemIndex={0}, itemNum={1}", itemIndex, itemNum));
				continue;
			}

			// Valid entries go to the first-clear reward of the difficulty slot given by the child
			// position.
			script._stageReward[difficult]._firstClearReward.AddItem(itemIndex, itemNum);
		}
	}

	//--------------------------------------------------------
	//스테이지 아이템 드랍 데이터 세팅
	private static void LoadDropItemXmlData(XmlNode node, StageScript script, int difficult)
	{
		for(int i=0; i<node.Attributes.Count; ++i)
		{
			XmlAttribute xmlAttribute = node.Attributes[i];
			switch(xmlAttribute.Name)
			{
			case "Gold":
				// Gold, Soul and ItemChance use float.Parse. This relies on the invariant culture
				// set in ScriptManager.Awake, so a dot decimal such as 1.5 parses the same on
				// every device.
				script._stageReward[difficult]._dropAssets._gold = float.Parse(xmlAttribute.Value);
				break;
			case "Soul":
				script._stageReward[difficult]._dropAssets._soul = float.Parse(xmlAttribute.Value);
				break;
			case "ItemChance":
				script._stageReward[difficult]._dropAssets._chance = float.Parse(xmlAttribute.Value);
				break;
			default:
				Debug.Log(string.Format("Invalid Attribute name={0}", xmlAttribute.Name));
				break;
			}
		}

		for(int i=0; i<node.ChildNodes.Count; ++i)
		{
			XmlNode childNode = node.ChildNodes[i];
			// Only DropItemList entries are read; other child elements are logged and skipped.
			if(childNode.Name != "DropItemList")
			{
				Debug.Log(string.Format("LoadDropItemXmlData!! name={0}", childNode.Name));
				continue;
			}

			ItemDropType	dropType	= ItemDropType.None;
			float			dropChance	= 0.0f;

			for(int j=0; j<childNode.Attributes.Count; ++j)
			{
				XmlAttribute xmlAttribute = childNode.Attributes[j];
				switch(xmlAttribute.Name)
				{
				case "ItemDropIndex":		//아이템 인덱스
					dropType = (ItemDropType)System.Enum.Parse(typeof(ItemDropType), xmlAttribute.Value);
					break;
				case "ItemDropChance":
					dropChance = float.Parse(xmlAttribute.Value);
					break;
				default:
					Debug.Log(string.Format("Invalid Attribute name={0}", xmlAttribute.Name));
					break;
				}
			}

			// An entry is skipped when its drop type is missing or None, or when its chance is
			// missing or 0.
			if(dropType == ItemDropType.None || dropChance == 0)
			{
				Debug.Log(string.Format("LoadDropItemXmlData!! dropType={0}, dropChance={1}", dropType, dropChance));
				continue;
			}

			script._stageReward[difficult]._dropAssets._dropTable.Add(dropType, dropChance);
		}
	}

	//--------------------------------------------------------
	//스테이지 반드시 드랍되는 아이템 데이터 세팅
	private static void LoadSurelyItemXmlData(XmlNode node, StageScript script, int difficult)
	{
		for(int i=0; i<node.ChildNodes.Count; ++i)
		{
			XmlNode childNode = node.ChildNodes[i];
			// Only SurelyItemList entries are read; other child elements are logged and skipped.
			if(childNode.Name != "SurelyItemList")
			{
				Debug.Log(string.Format("LoadDropItemXmlData!! name={0}", childNode.Name));
				continue;
			}

			ItemDropType dropType = ItemDropType.None;
			
			for(int j=0; j<childNode.Attributes.Count; ++j)
			{
				XmlAttribute xmlAttribute = childNode.Attributes[j];
				switch(xmlAttribute.Name)
				{
				case "ItemDropIndex":		//아이템 인덱스
					dropType = (ItemDropType)System.Enum.Parse(typeof(ItemDropType), xmlAttribute.Value);
					break;
				default:
					Debug.Log(string.Format("Invalid Attribute name={0}", xmlAttribute.Name));
					break;
				}
			}
			
			// An entry without a parsed ItemDropType stays None and is skipped instead of added to
			// the guaranteed list.
			if(dropType == ItemDropType.None)
			{
				Debug.Log(string.Format("LoadSurelyItemXmlData!! dropType={0}", dropType));
				continue;
			}
			
			script._stageReward[difficult]._surelyDropItemList.Add(dropType);
		}
	}

	//--------------------------------------------------------
	//스토리(이벤트)에서 멤버가 등장하지 않게 하는 예외멤버
	public bool IsExceptStory(int unitIndex)
	{
		// Slots holding 0 are skipped, so IsExceptStory(0) is false. For example, with
		// _exceptMember {12, 0, 0, 0, 0, 0}, unit 12 gives true and any other unit gives false.
		for(int i=0; i<_exceptMember.Length; ++i)
		{
			if(_exceptMember[i] == 0)
				continue;

			if(_exceptMember[i] != unitIndex)
				continue;

			return true;
		}

		return false;
	}
}
#endregion
