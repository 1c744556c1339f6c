/*
 * Loads every game data table when the component wakes and serves them through a static instance.
 * Awake sets the instance and forces the invariant culture. It then reads the saved language,
 * loads the text tables, and then loads the skill, unit, item, stage, quest and remaining tables.
 * Texts must come first because stage loading looks up stage names through GetText on this
 * instance. Each kind of script is kept in several collections keyed by number, index name, type
 * or category, all filled by one loader call. Changing the language saves it and rebuilds the
 * skill, unit, item, stage and quest tables.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// Instance returns whichever ScriptManager ran Awake last, since each Awake overwrites the static
/// field.
/// </summary>
public class ScriptManager : FFMonoBehaviour
{
	#region Variable
	/// <summary>
	/// Stays null until Awake runs; it is assigned there before any table loads, because loaders
	/// called from Awake reach back through Instance.
	/// </summary>
	static private ScriptManager	instance;
	/// <summary>
	/// Language that GetText uses to pick a column. Awake sets it from the saved value and
	/// SaveLanguageData replaces it.
	/// </summary>
	public LanguageIndex 			languageIndex { get; set; }
	
	// 유닛 스크립트
	private Dictionary<int, UnitScript>						m_unitScriptList				= new Dictionary<int, UnitScript>();
	/// <summary>
	/// Holds the same UnitScript objects as m_unitScriptList, keyed by index name and kept sorted
	/// by it. One LoadUnitScript call fills all three unit collections, so they must be cleared
	/// together.
	/// </summary>
	private SortedDictionary<string, UnitScript>			m_unitScriptListByIndexName		= new SortedDictionary<string, UnitScript>();
	private Dictionary<UnitCategory1, List<UnitScript> >	m_unitScriptListByCategory		= new Dictionary<UnitCategory1, List<UnitScript> >();
	// 스킬 스크립트
	private Dictionary<int, SkillScript>			m_skillScriptList				= new Dictionary<int, SkillScript>();
	/// <summary>
	/// Holds the same SkillScript objects as m_skillScriptList, keyed and sorted by skill index
	/// name.
	/// </summary>
	private SortedDictionary<string, SkillScript>	m_skillScriptListByIndexName	= new SortedDictionary<string, SkillScript>();
	// 레벨별 유닛 정보
	private Dictionary<int, UnitLevelData[]>		m_levelDataList					= new Dictionary<int, UnitLevelData[]>();
	// 레벨당 필요한(레벨업 되기 위한) 경험치
	private Dictionary<int, LevelExpTable>			m_levelExpTable					= new Dictionary<int, LevelExpTable>();
	// 아이템 스크립트
	private Dictionary<ItemDropType,	List<ItemScript> >	m_itemScriptListByGrade		= new Dictionary<ItemDropType,	List<ItemScript> >();
	private Dictionary<ItemType,		List<ItemScript> >	m_itemScriptListByType		= new Dictionary<ItemType,		List<ItemScript> >();
	/// <summary>
	/// This collection and its three sibling item collections are filled by one
	/// ItemScript.LoadScript call and cleared together in SaveLanguageData.
	/// </summary>
	private Dictionary<int, ItemScript>					m_itemScriptList			= new Dictionary<int, ItemScript>();
	private SortedDictionary<string, ItemScript>		m_itemScriptListByIndexName	= new SortedDictionary<string, ItemScript>();
	// 스테이지
	private Dictionary<StageType, List<StageScript> >	m_stageScriptListByType			= new Dictionary<StageType, List<StageScript> >();
	/// <summary>
	/// The stage views are filled by StageScript.LoadScript. It uses Dictionary.Add for both the
	/// index and the index-name collections, so a repeated key throws.
	/// </summary>
	private Dictionary<int, StageScript>				m_stageScriptList				= new Dictionary<int, StageScript>();
	private SortedDictionary<string, StageScript>		m_stageScriptListByIndexName	= new SortedDictionary<string, StageScript>();
	// 퀘스트(업적)
	private Dictionary<QuestType, List<QuestScript> >	m_questScriptListByType			= new Dictionary<QuestType, List<QuestScript> >();
	/// <summary>
	/// Quest scripts by number, plus by-type and by-name views filled in the same loader call.
	/// </summary>
	private Dictionary<int, QuestScript>				m_questScriptList				= new Dictionary<int, QuestScript>();
	private SortedDictionary<string, QuestScript>		m_questScriptListByIndexName	= new SortedDictionary<string, QuestScript>();
	// 상점 정보
	private Dictionary<int, ShopScript>						m_shopScriptList			= new Dictionary<int, ShopScript>();
	/// <summary>
	/// Shop entries grouped by category; GetShopScript(ShopCategory) returns null for a category
	/// with no entry.
	/// </summary>
	private Dictionary<ShopCategory, List<ShopScript> >		m_shopScriptListByCategory	= new Dictionary<ShopCategory, List<ShopScript> >();
	// 유닛 강화 스킬 스크립트(EnhanceStatusIndex로 정보를 가져오기 위한)
	private Dictionary<EnhanceStatusIndex, EnhanceSkillScript>	m_enhanceSkillScriptList	= new Dictionary<EnhanceStatusIndex, EnhanceSkillScript>();
	// 텍스트 스크립트
	private Dictionary<string, TextScript>		m_textInfoList					= new Dictionary<string, TextScript>();
	// 스킬 이벤트 스크립트
	private Dictionary<string, TextAsset>		m_skillEventScriptList			= new Dictionary<string, TextAsset>();
	// 조합표 스크립트
	private Dictionary<string, CombinationScript>	m_combinationScriptList		= new Dictionary<string, CombinationScript>();
	// 업적 스크립트
	private Dictionary<AchiveIndex, AchiveScript>	m_achiveScript				= new Dictionary<AchiveIndex, AchiveScript>();
	// 퀘스트 챗 스크립트
	private Dictionary<string, QuestChatScript>		m_questChatList				= new Dictionary<string, QuestChatScript>();
	#endregion

	#region ScriptManager Function
	public static ScriptManager Instance
	{
		get
		{ 
			return instance;
		}
	}
	//--------------------------------------------------------
	//초기화 함수
	public override void Awake()
	{
		base.Awake();
		// Assigned before any loading because StageScript.LoadScript calls
		// ScriptManager.Instance.GetText while this method is still running.
		instance = this;

		// The data files write decimals with a dot, so numbers are read and written the same way
		// whatever the device's language.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

		//언어 데이터 로드
		languageIndex = LoadLanguageData();

		//텍스트 스크립트 로드
		TextScript.LoadScript("GameData/Lang/UIText", m_textInfoList);
		// All text files feed one dictionary that GetText reads. They are loaded before the stage
		// table, whose loader resolves each stage name through GetText.
		TextScript.LoadScript("GameData/Lang/CharacterText", m_textInfoList);
		TextScript.LoadScript("GameData/Lang/SkillText", m_textInfoList);
		TextScript.LoadScript("GameData/Lang/ItemText", m_textInfoList);
		TextScript.LoadScript("GameData/Lang/StageText", m_textInfoList);
		TextScript.LoadScript("GameData/Lang/QuestText", m_textInfoList);
		TextScript.LoadScript("GameData/Lang/EnhanceExplainText", m_textInfoList);
		TextScript.LoadScript("GameData/Lang/AchiveText", m_textInfoList);
		TextScript.LoadScript("GameData/Lang/QuestSelectChat", m_textInfoList);

		//스킬 정보 스크립크 로드
		SkillScript.LoadSkillScript("GameData/SkillScriptList", ref m_skillScriptList, ref m_skillScriptListByIndexName);

		//유닛 정보 스크립크 로드
		UnitScript.LoadUnitScript("GameData/UnitScriptList", m_unitScriptList, m_unitScriptListByIndexName, m_unitScriptListByCategory);

		//아이템 정보 스크립크 로드
		ItemScript.LoadScript("GameData/ItemScriptList", m_itemScriptListByGrade, m_itemScriptListByType, m_itemScriptList, m_itemScriptListByIndexName);

		//스테이지 스크립크 로드
		StageScript.LoadScript("GameData/StageScriptList", m_stageScriptList, m_stageScriptListByType, m_stageScriptListByIndexName);

		//퀘스트 스크립크 로드
		QuestScript.LoadScript("GameData/QuestScriptList", m_questScriptList, m_questScriptListByType, m_questScriptListByIndexName);

		//업적 스크립크 로드
		AchiveScript.LoadScript("GameData/AchiveScriptList", m_achiveScript);

		//유닛 레벨별 정보 스크립크 로드
		UnitLevelData.LoadScript("GameData/CsvScript/BalanceStat", m_levelDataList);

		//유닛 레벨업하기 위해 필요한 경험치 정보 스크립크 로드
		LevelExpTable.LoadScript("GameData/CsvScript/LevelExpTable", m_levelExpTable);

		//상점 스크립크 로드
		ShopScript.LoadScript("GameData/ShopScriptList", m_shopScriptList, m_shopScriptListByCategory);

		//유닛 강화 스킬 스크립크 로드
		EnhanceSkillScript.LoadScript("GameData/CsvScript/EnhanceSkillScript", m_enhanceSkillScriptList);

		//스킬 이벤트 스크립트 로드
		SkillEventScript.LoadScript("GameData/SkillEvent", m_skillEventScriptList);

		//조합표 스크립트 로드
		CombinationScript.LoadScript("GameData/Combination", m_combinationScriptList);

		// 대사 스크립트
		QuestChatScript.LoadScript("GameData/Lang/QuestMainChat", m_questChatList);
		// Chat lines from all six quest chat files share one string-keyed dictionary read by
		// GetQuestChatScript.
		QuestChatScript.LoadScript("GameData/Lang/QuestStoryChat", m_questChatList);
		QuestChatScript.LoadScript("GameData/Lang/QuestDailyChat", m_questChatList);
		QuestChatScript.LoadScript("GameData/Lang/QuestExplainChat", m_questChatList);
		QuestChatScript.LoadScript("GameData/Lang/QuestStageChat", m_questChatList);
		QuestChatScript.LoadScript("GameData/Lang/QuestUnitChat", m_questChatList);
	}

	//--------------------------------------------------------
	//언어 세이브
	public void SaveLanguageData(LanguageIndex saveData)
	{
		// The new language is stored and persisted before the None check, so choosing None still
		// records None.
		languageIndex = saveData;
		Util.SaveBinaryFormat("LanguageSaveData", saveData);

		//언어가 없을때
		if(languageIndex == LanguageIndex.None)
			return;

		// 이중로딩 방지
		m_skillScriptList.Clear();
		// The loaders add into these collections, and stage loading uses Dictionary.Add, which
		// throws on a key already present. Every view is therefore emptied before the reload
		// below.
		m_skillScriptListByIndexName.Clear();

		// Only skill, unit, item, stage and quest data are cleared and reloaded. Text, level,
		// experience, shop, enhance, skill event, combination, achievement and chat tables keep
		// what Awake loaded.
		m_unitScriptList.Clear();
		m_unitScriptListByIndexName.Clear();
		m_unitScriptListByCategory.Clear();

		m_itemScriptListByGrade.Clear();
		m_itemScriptListByType.Clear();
		m_itemScriptList.Clear();
		m_itemScriptListByIndexName.Clear();
		
		// Reloading stages runs GetText again with the new languageIndex, so each _stageName comes
		// out in the newly chosen language.
		m_stageScriptList.Clear();
		m_stageScriptListByType.Clear();
		m_stageScriptListByIndexName.Clear();
		
		m_questScriptList.Clear();
		m_questScriptListByType.Clear();
		m_questScriptListByIndexName.Clear();

		//스킬 정보 스크립크 로드
		SkillScript.LoadSkillScript("GameData/SkillScriptList", ref m_skillScriptList, ref m_skillScriptListByIndexName);
		
		//유닛 정보 스크립크 로드
		UnitScript.LoadUnitScript("GameData/UnitScriptList", m_unitScriptList, m_unitScriptListByIndexName, m_unitScriptListByCategory);
		
		//아이템 정보 스크립크 로드
		ItemScript.LoadScript("GameData/ItemScriptList", m_itemScriptListByGrade, m_itemScriptListByType, m_itemScriptList, m_itemScriptListByIndexName);
		
		//스테이지 스크립크 로드
		StageScript.LoadScript("GameData/StageScriptList", m_stageScriptList, m_stageScriptListByType, m_stageScriptListByIndexName);
		
		//퀘스트 스크립크 로드
		QuestScript.LoadScript("GameData/QuestScriptList", m_questScriptList, m_questScriptListByType, m_questScriptListByIndexName);
	}

	//--------------------------------------------------------
	//언어 로드
	public LanguageIndex LoadLanguageData()
	{
		object saveData = Util.LoadBinaryFormat("LanguageSaveData");
		if(saveData == null)
		{
			// Nothing has been saved yet, so None is recorded as the saved choice. Because the
			// language is None, SaveLanguageData returns before clearing or reloading anything;
			// this matters because Awake calls this before any table is loaded.
			SaveLanguageData(LanguageIndex.None);
			return LanguageIndex.None;
		}

		// The stored object is unboxed to LanguageIndex; a saved object of another type would
		// throw InvalidCastException here.
		return (LanguageIndex)saveData;
	}

	#endregion

	#region Unit Script
	//--------------------------------------------------------
	//유닛 정보 스크립트 리턴
	public UnitScript GetUnitScript(int unitIndex)
	{
		// A missing index is logged and yields null instead of throwing, as in most single-script
		// lookups here.
		if(m_unitScriptList.ContainsKey(unitIndex) == false)
		{
			Debug.Log(string.Format("ScriptManager Get unitScript is failed, [key={0}]", unitIndex));
			return null;
		}

		return m_unitScriptList[unitIndex];
	}

	//--------------------------------------------------------
	//UnitIndexName으로 UnitSciprt get
	public UnitScript GetUnitScriptByUnitIndexName(string unitIndexName)
	{
		if(m_unitScriptListByIndexName.ContainsKey(unitIndexName) == false)
		{
			Debug.Log(string.Format("ScriptManager Get unitScript is failed, [key={0}]", unitIndexName));
			return null;
		}
		
		return m_unitScriptListByIndexName[unitIndexName];
	}

	//--------------------------------------------------------
	//유닛 정보 리스트 리턴
	public Dictionary<int, UnitScript> GetUnitScriptList()
	{
		// Returns the live dictionary, not a copy, so a caller that adds or removes entries
		// changes what every other caller sees.
		return m_unitScriptList;
	}

	//--------------------------------------------------------
	//카테고리에 같는 유닛 스크립트 리스트 리턴
	public List<UnitScript> GetUnitScriptListByCategory(UnitCategory1 category)
	{
		// None is rejected up front and yields null without a lookup. A category with no loaded
		// unit also gives null.
		if(category == UnitCategory1.None)
			return null;

		if(m_unitScriptListByCategory.ContainsKey(category) == false)
			return null;

		return m_unitScriptListByCategory[category];
	}
	
	//--------------------------------------------------------
	//UnitIndexName 순으로 정렬된 유닛 정보
	public SortedDictionary<string, UnitScript> GetUnitScriptListByUnitIndexName()
	{
		// Live sorted view, enumerated in index-name order; the same sharing applies as for
		// GetUnitScriptList.
		return m_unitScriptListByIndexName;
	}
	#endregion

	#region Skill Script
	//--------------------------------------------------------
	//스킬 정보 스크립트 리턴
	public SkillScript GetSkillScript(int key)
	{
		// Key 0 returns null quietly, without the log line that a missing non-zero key gets.
		if(key == 0)
			return null;

		if(m_skillScriptList.ContainsKey(key) == false)
		{
			Debug.Log(string.Format("ScriptManager GetSkillScript is failed, [key={0}]", key));
			return null;
		}
		
		return m_skillScriptList[key];
	}

	//--------------------------------------------------------
	//스킬 인덱스 네임으로 스킬 정보 스크립트 리턴
	public SkillScript GetSkillScriptBySkillIndexName(string key)
	{
		if(m_skillScriptListByIndexName.ContainsKey(key) == false)
		{
			Debug.Log(string.Format("ScriptManager GetSkillScript is failed, [key={0}]", key));
			return null;
		}
		
		return m_skillScriptListByIndexName[key];
	}
	
	//--------------------------------------------------------
	//스킬 정보 리스트 리턴
	public Dictionary<int, SkillScript> GetSkillScriptList()
	{
		return m_skillScriptList;
	}

	//--------------------------------------------------------
	//SkillIndexName으로 정렬된 스킬 정보 스크립트 리턴
	public SortedDictionary<string, SkillScript> GetSkillScriptListBySkillIndexName()
	{
		return m_skillScriptListByIndexName;
	}
	#endregion

	#region Level Exp Table
	//--------------------------------------------------------
	//해당 유닛의 해당 레벨 정보 리턴
	public UnitLevelData GetLevelData(int unitIndex, int grade)
	{
		if(m_levelDataList.ContainsKey(unitIndex) == false)
			return null;
		
		// grade is 1-based. For a 5-entry array, grade 5 reads element 4 and grade 6 returns null.
		// grade must be at least 1, since grade 0 would read element -1.
		if(m_levelDataList[unitIndex].Length < grade)
			return null;
		
		return m_levelDataList[unitIndex][grade-1];
	}
	
	//--------------------------------------------------------
	//유닛의 레벨에 해당하는 경험치 정보 리턴
	public LevelExpTable GetLevelExpTable(int key)
	{
		// A level with no row returns null without logging.
		if(m_levelExpTable.ContainsKey(key) == false)
			return null;
		
		return m_levelExpTable[key];
	}
	#endregion

	#region Item Script
	//--------------------------------------------------------
	//아이템 정보 스크립트 리턴
	public ItemScript GetItemScript(int key)
	{
		// Item lookups by number and by index name return null silently on a missing key.
		if(m_itemScriptList.ContainsKey(key) == false)
			return null;
		
		return m_itemScriptList[key];
	}
	
	//--------------------------------------------------------
	//아이템 인덱스 이름으로 아이템 정보 스크립트 리턴
	public ItemScript GetItemScriptByIndexName(string key)
	{
		if(m_itemScriptListByIndexName.ContainsKey(key) == false)
			return null;
		
		return m_itemScriptListByIndexName[key];
	}
	
	//--------------------------------------------------------
	//아이템 정보 리스트 리턴
	public Dictionary<int, ItemScript> GetItemScriptList()
	{
		return m_itemScriptList;
	}

	//--------------------------------------------------------
	//ItemGrade에 해당하는 아이템들 리턴
	public List<ItemScript> GetItemListByGrade(ItemDropType dropType)
	{
		// Indexes the dictionary directly. A drop type for which no item was loaded throws
		// KeyNotFoundException rather than returning null.
		return m_itemScriptListByGrade[dropType];
	}

	//--------------------------------------------------------
	//ItemType에 해당하는 아이템들 리턴
	public List<ItemScript> GetItemListByType(ItemType itemType)
	{
		// As with GetItemListByGrade, an item type with no loaded item throws
		// KeyNotFoundException.
		return m_itemScriptListByType[itemType];
	}
	#endregion
	
	#region Stage Script
	//--------------------------------------------------------
	//스테이지 정보 스크립트 리턴
	public StageScript GetStageScript(int key)
	{
		if(m_stageScriptList.ContainsKey(key) == false)
			return null;
		
		return m_stageScriptList[key];
	}

	//--------------------------------------------------------
	//스테이지 정보 리스트 리턴
	public Dictionary<int, StageScript> GetStageScriptList()
	{
		return m_stageScriptList;
	}

	//--------------------------------------------------------
	//StageType 에 해당하는 스테이지 정보 리스트 리턴
	public List<StageScript> GetStageListByType(StageType stageType)
	{
		// Direct indexing: a stage type with no loaded stage throws KeyNotFoundException.
		return m_stageScriptListByType[stageType];
	}
	
	//--------------------------------------------------------
	//스테이지 인덱스 네임으로 스테이지 정보 스크립트 리턴
	public StageScript GetStageScriptByIndexName(string key)
	{
		if(m_stageScriptListByIndexName.ContainsKey(key) == false)
			return null;
		
		return m_stageScriptListByIndexName[key];
	}
	#endregion
	
	#region Quest Script
	//--------------------------------------------------------
	//퀘스트 정보 스크립트 리턴
	public QuestScript GetQuestScript(int key)
	{
		if(m_questScriptList.ContainsKey(key) == false)
			return null;
		
		return m_questScriptList[key];
	}
	
	//--------------------------------------------------------
	//퀘스트 정보 리스트 리턴
	public Dictionary<int, QuestScript> GetQuestScriptList()
	{
		return m_questScriptList;
	}
	
	//--------------------------------------------------------
	//퀘스트 인덱스 네임으로 퀘스트 정보 스크립트 리턴
	public QuestScript GetQuestScriptByIndexName(string key)
	{
		if(m_questScriptListByIndexName.ContainsKey(key) == false)
			return null;
		
		return m_questScriptListByIndexName[key];
	}

	//--------------------------------------------------------
	//QuestType 에 해당하는 실행할수 있는 퀘스트 리스트 리턴
	public List<QuestScript> GetQuestScriptListByType(QuestType questType)
	{
		// Direct indexing: a quest type with no loaded quest throws KeyNotFoundException.
		return m_questScriptListByType[questType];
	}
	#endregion

	#region Shop Script
	//--------------------------------------------------------
	//상점 아이템 정보 스크립트 리턴
	public ShopScript GetShopScript(int key)
	{
		// An unknown shop number is logged and yields null.
		if(m_shopScriptList.ContainsKey(key) == false)
		{
			Debug.Log(string.Format("ScriptManager GetShopInfo is failed, [key={0}]", key));
			return null;
		}
		
		return m_shopScriptList[key];
	}

	public Dictionary<int, ShopScript> GetShopScriptList()
	{
		// Returns the live shop dictionary, not a copy.
		return m_shopScriptList;
	}
	
	//--------------------------------------------------------
	//카테고리에 해당하는 상점 아이템 정보 리스트 리턴
	public List<ShopScript> GetShopScript(ShopCategory key)
	{
		// Overload of GetShopScript by category; an unknown category returns null without logging.
		if(m_shopScriptListByCategory.ContainsKey(key) == false)
			return null;
		
		return m_shopScriptListByCategory[key];
	}
	#endregion

	#region Enhance Script
	//--------------------------------------------------------
	//유닛 강화 스킬 스크립트 리턴
	public EnhanceSkillScript GetEnhanceSkillScript(EnhanceStatusIndex key)
	{
		// A missing enhance entry is logged with its key and yields null.
		if(m_enhanceSkillScriptList.ContainsKey(key) == false)
		{
			Debug.Log(string.Format("ScriptManager GetEnhanceSkillScript is failed, [key={0}]", key));
			return null;
		}
		
		return m_enhanceSkillScriptList[key];
	}
	#endregion

	#region Text Script
	//--------------------------------------------------------
	//텍스트 정보 스크립트 리턴
	public string GetText(string key, bool explainText=false)
	{
		// The literal key "None" is returned unchanged before any table lookup, whether or not
		// such a text entry exists.
		if(key == "None")
			return "None";

		// A key absent from every loaded text file gives null, not the key itself.
		if(m_textInfoList.ContainsKey(key) == false)
			return null;
		
		// Each non-Korean language falls back to Korean when its own entry is the empty string.
		// For example, with Japanese selected and _japanese empty, _korea is returned. None and
		// any unlisted value also get Korean.
		switch(languageIndex)
		{
		case LanguageIndex.Korean:
			return m_textInfoList[key]._korea;
			
		case LanguageIndex.English: 
			if(m_textInfoList[key]._english != string.Empty)
				return m_textInfoList[key]._english;
			return m_textInfoList[key]._korea;
			
		case LanguageIndex.Japanese: 
			if(m_textInfoList[key]._japanese != string.Empty)
				return m_textInfoList[key]._japanese;
			return m_textInfoList[key]._korea;
			
		case LanguageIndex.Chinese_ch:
			if(m_textInfoList[key]._chinese_ch != string.Empty)
				return m_textInfoList[key]._chinese_ch;
			return m_textInfoList[key]._korea;
			
		case LanguageIndex.Chinese_th:
			if(m_textInfoList[key]._chinese_th != string.Empty)
				return m_textInfoList[key]._chinese_th;
			return m_textInfoList[key]._korea;
			
		default:
			return m_textInfoList[key]._korea;
		} 
	}
	#endregion

	#region SkillEvent Script
	//--------------------------------------------------------
	//스킬 이벤트 스크립트 리턴
	public BasicSkillEvent GetSkillEventScript(string key)
	{
		// An unknown event name is logged and yields null before any parsing.
		if(m_skillEventScriptList.ContainsKey(key) == false)
		{
			Debug.Log(key + " Not Found SkillEvent!");
			return null;
		}
		
		// The stored TextAsset is parsed into a new XmlDocument on every call, so each lookup
		// costs a full XML parse.
		XmlDocument xd = new XmlDocument();
		xd.LoadXml(m_skillEventScriptList[key].text);
		
		XmlNode root = xd.SelectSingleNode("ROOT");

		// Only the first child under ROOT is used. Its element name is passed on below to choose
		// what to create, and any further children are ignored.
		XmlNode skillEventNode = root.ChildNodes[0];

		BasicSkillEvent skillEvent = null;
		// Util.CreateInstanceToString receives the element name. If skillEvent is still null
		// afterwards, the name is logged and null is returned; otherwise the event initializes
		// itself from that same node.
		Util.CreateInstanceToString(ref skillEvent, skillEventNode.Name);
		if(skillEvent != null)
		{
			skillEvent.Init(skillEventNode);
		}
		else
		{
			Debug.Log(skillEventNode.Name + " Not Found SkillEvent!");
		}

		return skillEvent;
	}
	#endregion

	#region CombinationScript
	//--------------------------------------------------------
	//조합 스크립트 리턴
	public CombinationScript GetCombinationScript(string key)
	{
		if(m_combinationScriptList.ContainsKey(key) == false)
		{
			// An unknown combination key is logged and yields null.
			Debug.Log(key + " Not Found CombinationScript!");
			return null;
		}
		
		return m_combinationScriptList[key];
	}
	#endregion
	
	#region AchiveScript
	//--------------------------------------------------------
	//업적 스크립트 리턴
	public AchiveScript GetAchiveScript(AchiveIndex index)
	{
		// An achievement index with no script returns null without logging.
		if(m_achiveScript.ContainsKey(index) == false)
			return null;
		
		return m_achiveScript[index];
	}

	//--------------------------------------------------------
	//업적 스크립트 리스트 리턴
	public Dictionary<AchiveIndex, AchiveScript> GetAchiveScriptList()
	{
		// Returns the live achievement dictionary, not a copy.
		return m_achiveScript;
	}
	#endregion

	#region QuestChatScript
	//--------------------------------------------------------
	//퀘스트 대사 리스트 리턴
	public QuestChatScript GetQuestChatScript(string key)
	{
		if(m_questChatList.ContainsKey(key) == false)
		{
			// An unknown chat key is logged and yields null.
			Debug.Log(key + " Not Found GetQuestChatScript!");
			return null;
		}
		
		return m_questChatList[key];
	}
	#endregion
}
