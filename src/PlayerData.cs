/*
 * Keeps the player's persistent progress: one PlayerSaveData record is cached in m_saveData and
 * stored under the "PlayerSaveData" key, while advertising flags, item-use counts, bought
 * crystals, the VIP start day, stage entry counts, enabled unit types and the lineup sort each
 * live under their own Util binary key. FirstSettingAfterPlay, GoogleLoadData or a reloading
 * setter must fill m_saveData before the counter getters or plain setters run, because those use
 * it directly. GoogleSaveData copies the record and the separate values into one "Player" XML
 * element. GoogleLoadData reads that element back into local storage. Most loaders write a default
 * on a first read so later loads find a value.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;

// 전역으로 쓰이는 데이터
public class PlayerData
{
	/// <summary>
	/// Null until a load fills it; every counter getter except playerName reads it without a null
	/// check.
	/// </summary>
	private PlayerSaveData m_saveData = null;

	public PlayerData ()
	{
	}

	public void FirstSettingAfterPlay ()
	{
		// Loads the record, creating and saving a default one if the key is missing.
		this.m_saveData = this.LoadPlayerData ();
		
		bool[] arrResetAdver = this.LoadAdvertisingData ();
		// A null result means the flags were never stored; a 25-slot all-false array is saved so
		// SaveAdvertisingData and ResetAdvertisingData always find an array, with valid indices 0
		// to 24.
		if (arrResetAdver == null) {
			arrResetAdver = new bool[25];
			Util.SaveBinaryFormat ("AdvertisingSaveData", arrResetAdver);	
		}
	}

	//. Save/Load for Google.
	public void GoogleSaveData (ref XmlDocument doc, ref XmlNode rootNode)
	{
		// Values are written with ToString, so the loader parses them back with matching formats:
		// the LanguageIndex enum name for Language, and "True"/"False" for the Enable attributes.
		XmlElement node = doc.CreateElement ("Player");
		
		node.SetAttribute ("Language", ScriptManager.Instance.languageIndex.ToString ());
		node.SetAttribute ("Name", this.m_saveData._name);
		node.SetAttribute ("MaxActionPoint", this.m_saveData._maxActionPoint.ToString ());
		// Only the totalSeconds part of the TimeData is kept, and GoogleLoadData restores it with
		// int.Parse.
		node.SetAttribute ("LastActionPointTime", this.m_saveData._lastActionPointTime.totalSeconds.ToString ());
		node.SetAttribute ("MaxPlayerLevel", this.m_saveData._maxPlayerLevel.ToString ());
		node.SetAttribute ("NumBattle", this.m_saveData._numBattle.ToString ());
		node.SetAttribute ("NumVictory", this.m_saveData._numVictory.ToString ());
		node.SetAttribute ("NumLose", this.m_saveData._numLose.ToString ());
		node.SetAttribute ("NumEnhance", this.m_saveData._numEnhance.ToString ());
		node.SetAttribute ("NumLevelUpUnit", this.m_saveData._numLevelUpUnit.ToString ());
		node.SetAttribute ("NumCombination", this.m_saveData._numCombination.ToString ());
		node.SetAttribute ("NumLearnSkill", this.m_saveData._numLearnSkill.ToString ());
		node.SetAttribute ("NumRemoveSkill", this.m_saveData._numRemoveSkill.ToString ());
		node.SetAttribute ("NumStrengthenSkill", this.m_saveData._numStrengthenSkill.ToString ());
		node.SetAttribute ("NumCompleteQuest", this.m_saveData._numCompleteQuest.ToString ());
		node.SetAttribute ("NumCleanupMyst", this.m_saveData._numCleanupMyst.ToString ());
		node.SetAttribute ("NumEndlessTraining", this.m_saveData._numEndlessTraining.ToString ());
		node.SetAttribute ("NumUseEventDungeon", this.m_saveData._numUseEventDungeon.ToString ());
		node.SetAttribute ("NumCompleteArbeit", this.m_saveData._numCompleteArbeit.ToString ());
		node.SetAttribute ("NumGiveupArbeit", this.m_saveData._numGiveupArbeit.ToString ());
		node.SetAttribute ("NumEvolution", this.m_saveData._numEvolution.ToString ());
		node.SetAttribute ("NumBuyShop", this.m_saveData._numBuyShop.ToString ());
		// From here on the values come from separate keys, not the record; reading some of them
		// (VIP start day, advertising reset time) saves a default as a side effect.
		node.SetAttribute ("BuyCrystal", this.GetBuyCrystal ().ToString ());
		node.SetAttribute ("VipStartDay", this.LoadVipTicketStartDay ().ToString ());
		node.SetAttribute ("EnableDefender", this.LoadEnablePlayerType (UnitType.Defender).ToString ());
		node.SetAttribute ("EnableAttacker", this.LoadEnablePlayerType (UnitType.Attacker).ToString ());
		node.SetAttribute ("EnableRanger", this.LoadEnablePlayerType (UnitType.Ranger).ToString ());
		node.SetAttribute ("EnableMagician", this.LoadEnablePlayerType (UnitType.Magician).ToString ());
		node.SetAttribute ("EnableHealer", this.LoadEnablePlayerType (UnitType.Healer).ToString ());
		node.SetAttribute ("ResetAdvertisingTime", this.LoadAdvertisingResetTime ().ToString ());
		
		// GoogleLoadData finds this element with SelectSingleNode("Player") directly under the
		// same root.
		rootNode.AppendChild (node);
	}

	public void GoogleLoadData (XmlNode rootNode)
	{
		// Loading the local record first means attributes missing from the XML keep their local
		// values.
		this.m_saveData = this.LoadPlayerData ();
		
		XmlNode node = rootNode.SelectSingleNode ("Player");
		// Without a Player element nothing is saved, though m_saveData has still been refreshed
		// from storage.
		if (node == null) {
			return;
		}
		
		// A malformed number or bool throws out of the loop before SavePlayerData runs, so record
		// fields parsed so far are lost, while separate-key values already handled (crystals, VIP
		// day) stay written.
		for (int i = 0; i < node.Attributes.Count; i++) {
			XmlAttribute attribute = node.Attributes [i];
			
			switch (attribute.Name) {
			case "Language":
				ScriptManager.Instance.languageIndex = (LanguageIndex)System.Enum.Parse (typeof(LanguageIndex), attribute.Value);
				break;
				
			case "Name":
				this.m_saveData._name = attribute.Value;
				break;
				
			case "MaxActionPoint":
				this.m_saveData._maxActionPoint = int.Parse (attribute.Value);
				break;
				
			case "LastActionPointTime":
				this.m_saveData._lastActionPointTime.totalSeconds = int.Parse (attribute.Value);
				break;
				
			case "MaxPlayerLevel":
				this.m_saveData._maxPlayerLevel = int.Parse (attribute.Value);
				break;
				
			case "NumBattle":
				this.m_saveData._numBattle = int.Parse (attribute.Value);
				break;
				
			case "NumVictory":
				this.m_saveData._numVictory = int.Parse (attribute.Value);
				break;
				
			case "NumLose":
				this.m_saveData._numLose = int.Parse (attribute.Value);
				break;
				
			case "NumEnhance":
				this.m_saveData._numEnhance = int.Parse (attribute.Value);
				break;
				
			case "NumLevelUpUnit":
				this.m_saveData._numLevelUpUnit = int.Parse (attribute.Value);
				break;
				
			case "NumCombination":
				this.m_saveData._numCombination = int.Parse (attribute.Value);
				break;
				
			case "NumLearnSkill":
				this.m_saveData._numLearnSkill = int.Parse (attribute.Value);
				break;
				
			case "NumRemoveSkill":
				this.m_saveData._numRemoveSkill = int.Parse (attribute.Value);
				break;
				
			case "NumStrengthenSkill":
				this.m_saveData._numStrengthenSkill = int.Parse (attribute.Value);
				break;
				
			case "NumCompleteQuest":
				this.m_saveData._numCompleteQuest = int.Parse (attribute.Value);
				break;
				
			case "NumCleanupMyst":
				this.m_saveData._numCleanupMyst = int.Parse (attribute.Value);
				break;
				
			case "NumEndlessTraining":
				this.m_saveData._numEndlessTraining = int.Parse (attribute.Value);
				break;
				
			case "NumUseEventDungeon":
				this.m_saveData._numUseEventDungeon = int.Parse (attribute.Value);
				break;
				
			case "NumCompleteArbeit":
				this.m_saveData._numCompleteArbeit = int.Parse (attribute.Value);
				break;
				
			case "NumGiveupArbeit":
				this.m_saveData._numGiveupArbeit = int.Parse (attribute.Value);
				break;
				
			case "NumEvolution":
				this.m_saveData._numEvolution = int.Parse (attribute.Value);
				break;
	
			case "NumBuyShop":
				this.m_saveData._numBuyShop = int.Parse (attribute.Value);
				break;
				
			// BuyCrystal adds to the local total instead of replacing it: local 100 plus an XML
			// value of 300 stores 400.
			case "BuyCrystal":
				this.BuyCrystal(int.Parse(attribute.Value));
				break;
				
			case "VipStartDay":
				this.SaveVipTicketStartDay(int.Parse(attribute.Value));
				break;
				
			// Only a true value has an effect; a false value leaves an already enabled local type
			// enabled.
			case "EnableDefender":
				if(bool.Parse(attribute.Value))
					this.SaveEnablePlayerType(UnitType.Defender);
				break;
				
			case "EnableAttacker":
				if(bool.Parse(attribute.Value))
					this.SaveEnablePlayerType(UnitType.Attacker);
				break;
				
			case "EnableRanger":
				if(bool.Parse(attribute.Value))
					this.SaveEnablePlayerType(UnitType.Ranger);
				break;
				
			case "EnableMagician":
				if(bool.Parse(attribute.Value))
					this.SaveEnablePlayerType(UnitType.Magician);
				break;		

			case "EnableHealer":
				if(bool.Parse(attribute.Value))
					this.SaveEnablePlayerType(UnitType.Healer);
				break;		
				
			case "ResetAdvertisingTime":
				this.SaveAdvertisingResetTime(int.Parse(attribute.Value));
				break;
				
			default:
				// Unknown attribute names are logged and skipped, so the remaining attributes
				// still load.
				Debug.LogError ("No Name!!!");
				break;
			}
		}
		// All record fields are written in one save after the loop.
		this.SavePlayerData (this.m_saveData);
	}
	
	/// <summary>
	/// In-Game PlayerData.
	/// </summary>
	public void SavePlayerData (PlayerSaveData saveData)
	{
		// Overwrites the whole stored record.
		Util.SaveBinaryFormat ("PlayerSaveData", saveData);
	}

	public PlayerSaveData LoadPlayerData ()
	{
		object data = Util.LoadBinaryFormat ("PlayerSaveData");
		// On a first run a default record is created and saved so later loads and setters see the
		// same object.
		if (data == null) {
			PlayerSaveData saveData = new PlayerSaveData ();
			this.SavePlayerData (saveData);
			
			return saveData;
		} else {
			return (PlayerSaveData)data;
		}
	}
	
	public string playerName {
		get {
			// Before any load the getter returns "Player" rather than failing.
			if (m_saveData == null) {
				return "Player";
			}
			
			return m_saveData._name;
		}
		set {
			// The setter fetches the record itself, so it works even when m_saveData was never
			// loaded.
			m_saveData = this.LoadPlayerData ();
			m_saveData._name = value;
			
			this.SavePlayerData (m_saveData);
		}
	}
	public bool IsMaxActionPoint() {
		// Equal counts as full: 10 of a maximum of 10 returns true.
		if (UserInfo.Instance.invenData.actionPoint < this.maxActionPoint) {
			return false;
		}
		return true;
	}
	public int maxActionPoint {
		get	{
			return m_saveData._maxActionPoint;
		}
		set {
			// Reloads from storage before changing the field, then saves the whole record.
			this.m_saveData = this.LoadPlayerData();
			this.m_saveData._maxActionPoint = value;
				
			this.SavePlayerData(this.m_saveData);
		}
	}

	public TimeData lastActionPointTime {
		get {
			return m_saveData._lastActionPointTime;
		}
		set {
			this.m_saveData = this.LoadPlayerData();
			this.m_saveData._lastActionPointTime = value;
				
			this.SavePlayerData(this.m_saveData);
		}
	}
	
	public int maxPlayerLevel {
		get {
			return m_saveData._maxPlayerLevel;
		}
		set {
			this.m_saveData = this.LoadPlayerData();
			this.m_saveData._maxPlayerLevel = value;
				
			this.SavePlayerData(this.m_saveData);
		}
	}
	
	public int numBattle {
		get {
			return m_saveData._numBattle;
		}
		set {
			// Unlike the setters above, this one and the counters below change the cached record
			// without reloading, so m_saveData must already be loaded; each assignment, such as
			// numBattle++, saves the full record at once.
			this.m_saveData._numBattle = value;
				
			this.SavePlayerData(this.m_saveData);
		}
	}
	
	public int numVictory {
		get {
			return m_saveData._numVictory;
		}
		set {
			this.m_saveData._numVictory = value;
			this.SavePlayerData(this.m_saveData);
		}
	}
	
	public int numLose {
		get {
			return m_saveData._numLose;
		}
		set {
			this.m_saveData._numLose = value;
			this.SavePlayerData(this.m_saveData);
		}
	}
	
	public int numEnhance {
		get {
			return m_saveData._numEnhance;
		}
		set {
			this.m_saveData._numEnhance = value;
			this.SavePlayerData(this.m_saveData);
		}
	}
	
	public int numLevelUpUnit {
		get {
			return m_saveData._numLevelUpUnit;
		}
		set {
			this.m_saveData._numLevelUpUnit = value;
			this.SavePlayerData(this.m_saveData);
		}
	}
	
	public int numCombination {
		get {
			return m_saveData._numCombination;
		}
		set {
			this.m_saveData._numCombination = value;
			this.SavePlayerData(this.m_saveData);
		}
	}
	
	public int numLearnSkill {
		get {
			return m_saveData._numLearnSkill;
		}
		set {
			this.m_saveData._numLearnSkill = value;
			this.SavePlayerData(this.m_saveData);
		}
	}

	public int numRemoveSkill {
		get {
			return m_saveData._numRemoveSkill;
		}
		set {
			this.m_saveData._numRemoveSkill = value;
			this.SavePlayerData(this.m_saveData);
		}
	}

	public int numStrengthenSkill {
		get {
			return m_saveData._numStrengthenSkill;
		}
		set {
			this.m_saveData._numStrengthenSkill = value;
			this.SavePlayerData(this.m_saveData);
		}
	}
	
	public int numCompleteQuest {
		get {
			return m_saveData._numCompleteQuest;
		}
		set {
			this.m_saveData._numCompleteQuest = value;
			this.SavePlayerData(this.m_saveData);
		}
	}
	
	public int numCleanupMyst {
		get {
			return m_saveData._numCleanupMyst;
		}
		set {
			this.m_saveData._numCleanupMyst = value;
			this.SavePlayerData(this.m_saveData);
		}
	}
	
	public int numEndlessTraining {
		get {
			return m_saveData._numEndlessTraining;
		}
		set {
			this.m_saveData._numEndlessTraining = value;
			this.SavePlayerData(this.m_saveData);
		}
	}
	
	public int numUseEventDungeon {
		get {
			return m_saveData._numUseEventDungeon;
		}
		set {
			this.m_saveData._numUseEventDungeon = value;
			this.SavePlayerData(this.m_saveData);
		}
	}
	
	public int numCompleteArbeit {
		get {
			return m_saveData._numCompleteArbeit;
		}
		set {
			this.m_saveData._numCompleteArbeit = value;
			this.SavePlayerData(this.m_saveData);
		}
	}
	
	public int numGiveupArbeit {
		get {
			return m_saveData._numGiveupArbeit;
		}
		set {
			this.m_saveData._numGiveupArbeit = value;
			this.SavePlayerData(this.m_saveData);
		}
	}
	
	public int numEvolution {
		get {
			return m_saveData._numEvolution;
		}
		set {
			this.m_saveData._numEvolution = value;
			this.SavePlayerData(this.m_saveData);
		}
	}

	public int numBuyShop {
		get {
			return m_saveData._numBuyShop;
		}
		set {
			this.m_saveData._numBuyShop = value;
			this.SavePlayerData(m_saveData);
		}
	}
		
	public void SaveAdvertisingCoolTime (TimeData time)
	{
		// Stored as a whole TimeData object, separate from the record.
		Util.SaveBinaryFormat ("AdvertisingCoolTime", time);
	}

	public TimeData LoadAdvertisingCoolTime ()
	{
		object data = Util.LoadBinaryFormat ("AdvertisingCoolTime");
		// The first read saves a default TimeData so later reads return the same value.
		if (data == null) {
			TimeData time;
			time = new TimeData ();
			this.SaveAdvertisingCoolTime (time);
			
			return time;
		} else {
			return (TimeData)data;
		}
	}
	
	public void SaveAdvertisingResetTime(int time) {
		Util.SaveBinaryFormat("AdvertisingResetTime", time);
	}
	
	public int LoadAdvertisingResetTime() {
		object data = Util.LoadBinaryFormat("AdvertisingResetTime");
		if (data == null) {		
			// The first read stores 0 as the default.
			this.SaveAdvertisingResetTime(0);
			return 0;
		} else {
			return (int)data;
		}		
	}

	public void SaveAdvertisingData (int arrayIndex)
	{
		// Sets one flag true; the index must fall inside the array created by
		// FirstSettingAfterPlay.
		bool[] arrResetAdver = this.LoadAdvertisingData ();
		arrResetAdver [arrayIndex] = true;
		
		Util.SaveBinaryFormat ("AdvertisingSaveData", arrResetAdver);	
	}

	public bool[] LoadAdvertisingData ()
	{
		object data = Util.LoadBinaryFormat ("AdvertisingSaveData");
		// Unlike the other loaders, it returns null instead of creating a default;
		// FirstSettingAfterPlay uses that null to detect the first run.
		if (data == null) {
			return null;
		}
		
		return (bool[])data;
	}

	public void ResetAdvertisingData ()
	{
		bool[] arrResetAdver = this.LoadAdvertisingData ();
		// Clears every flag while keeping the stored array's length.
		for (int i = 0; i < arrResetAdver.Length; i++) {
			arrResetAdver [i] = false;
		}
		
		Util.SaveBinaryFormat ("AdvertisingSaveData", arrResetAdver);		
	}

	public List<int> GetUseItemList ()
	{
		// A plain cast with no default, so the result is null when the key was never stored; no
		// method here writes "UseItemList".
		return (List<int>)Util.LoadBinaryFormat ("UseItemList");
	}

	public void UseItem (int itemIndex, int num)
	{
		// Running total per item under "UseItem{index}": UseItem7 at 2, then UseItem(7, 3), stores
		// 5.
		int useNum = this.GetUseItem (itemIndex);
		useNum += num;
		
		Util.SaveBinaryFormat (string.Format ("UseItem{0}", itemIndex), useNum);
	}

	public int GetUseItem (int itemIndex)
	{
		object data = Util.LoadBinaryFormat (string.Format ("UseItem{0}", itemIndex));
		// A missing count reads as 0 without being saved.
		if (data == null) {
			return 0;
		}
		
		return (int)data;
	}

	public void BuyCrystal (int num)
	{
		// Cumulative: each purchase adds to the stored total.
		int currNum = this.GetBuyCrystal ();
		currNum += num;

		Util.SaveBinaryFormat ("BuyCrystal", currNum);
	}

	public int GetBuyCrystal ()
	{
		object data = Util.LoadBinaryFormat ("BuyCrystal");
		if (data == null) {
			return 0;
		}

		return (int)data;
	}

	// Vip 티켓.
	public bool IsApplyVip ()
	{
		int day = this.LoadVipTicketStartDay ();
		// -1 marks no active ticket; any other value is the start day.
		if (day == -1) {
			return false;
		} else {
			return true;
		}
	}

	public int GetRemainVipDay ()
	{
		int startDay = this.LoadVipTicketStartDay ();
		int currDay = TimerManager.Instance._durationDay; 
		
		// A ticket lasts 30 days: start 12 and current day 20 gives 22 left. The result is only
		// meaningful while IsApplyVip is true.
		return (startDay + 30) - currDay;	
	}

	public void CheckVipTicket (int currDay)
	{
		int startDay = this.LoadVipTicketStartDay ();
		if (startDay == -1) {
			return;	
		}
		
		// Start 12 expires on day 42 (12 + 30 <= 42) and is reset to -1; on day 41 it stays, with
		// 1 day left.
		if (startDay + 30 <= currDay) {
			this.SaveVipTicketStartDay (-1);
		}	
	}

	public void SaveVipTicketStartDay (int currDay)
	{
		Util.SaveBinaryFormat ("VipTicketStartDay", currDay);		
	}

	public int LoadVipTicketStartDay ()
	{
		object data = Util.LoadBinaryFormat ("VipTicketStartDay");
		if (data == null) {
			// The first read stores -1, meaning no VIP ticket.
			this.SaveVipTicketStartDay (-1);
			return -1;
		} else {
			return (int)data;
		}
	}
	
	// Stage 입장 (StageSelection에서 사용)
	public void SaveEnterStageList(List<int> list) {
		// Index list of stages that have saved entry counts.
		Util.SaveBinaryFormat("StageEnterList", list);
	}
	
	public List<int> LoadEnterStageList() {
		object data = Util.LoadBinaryFormat("StageEnterList");
		
		List<int> list;
		if (data == null) {
			// The first read saves an empty list.
			list = new List<int>();
			this.SaveEnterStageList(list);	
		} else {
			list = (List<int>)data;
		}
		
		return list;
	}
	
	public void SaveEnterStage(int stageIndex, int[] enterStage) {
		// Each stage's per-difficulty counts live under their own key, "StageEnter{index}".
		Util.SaveBinaryFormat(string.Format("StageEnter{0}", stageIndex), enterStage);
	}
	
	public int[] LoadEnterStage(int stageIndex) {
		object data = Util.LoadBinaryFormat(string.Format("StageEnter{0}", stageIndex));
		// Null means the stage was never entered.
		if (data == null) {
			return null;
		} else {
			return (int[])data;	
		}
	}

	public void EnterStage(int stageIndex, StageDifficult difficult) {
		List<int> list = this.LoadEnterStageList();
		int[] enterStage;
		// On the first entry of a stage, its index is recorded and a fresh 5-slot array starts at
		// zero; later entries load the stored array.
		if (list.Contains(stageIndex) == false) {
			list.Add(stageIndex);
			this.SaveEnterStageList(list);
			enterStage = new int[5];
		} else {
			enterStage = this.LoadEnterStage(stageIndex);
		}
		
		// The difficulty's integer value indexes the array, so it must be 0 to 4; a value of 2 on
		// a first entry gives [0,0,1,0,0].
		enterStage[(int)difficult] ++;
		this.SaveEnterStage(stageIndex, enterStage);
	}
	
	// 조합 목록 (Manufacture에서 사용)
	public void SaveEnablePlayerType(UnitType type) {
		// Stores true under "EnablePlayer" plus the enum name; no method here stores false.
		Util.SaveBinaryFormat(string.Format("EnablePlayer{0}", type.ToString()), true);
	}
	
	public bool LoadEnablePlayerType(UnitType type) {
		object data = Util.LoadBinaryFormat(string.Format("EnablePlayer{0}", type.ToString()));
		if (data == null) {
			// A type that was never enabled reads as false.
			return false;	
		} else {
			return (bool)data;	
		}
	}
	
	// StageLineup 정렬 
	public void SaveStageLineupIndex(StageLineupIndex index) {
		// Stores the chosen lineup sort.
		Util.SaveBinaryFormat("StageLineupIndex", index);	
	}
	
	public StageLineupIndex LoadStageLineupIndex() {
		object data = Util.LoadBinaryFormat("StageLineupIndex");
		if (data == null) {
			// The default Name is returned without being saved.
			return StageLineupIndex.Name;	
		} else {
			return (StageLineupIndex)data;
		}
	}
}
