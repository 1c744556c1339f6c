/*
 * Holds the results of the current battle and the player's saved stage progress. The progress
 * lives in Util's binary save slots: entry lists, the last entry index, the list of completed
 * stage indices and one record per completed stage. FirstSettingAfterPlay has to run first,
 * because it creates missing entry lists, loads every completed record into the in-memory
 * dictionary and resets the per-battle fields. CompleteStage updates the saved record and the
 * dictionary together. GoogleSaveData and GoogleLoadData convert that progress to and from a Stage
 * XML element, and loading replaces all saved stage records. The query methods read only the
 * dictionary.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
 
public class StageData
{
	public StageData()
	{
	}

	/// <summary>
	/// ResetCurrStageData leaves these three scores untouched.
	/// </summary>
	public int attackDefenceScore { get; set; }
	public int killDeadScore { get; set; }
	public int turnScore { get; set; }

	// 이 스테이지의 결과 점수
	public int	score { get; set; }

	// 점수에 따른 스탯 개수
	public int	numStar { get; set; }
	public StageScript	stageScript { get; set; }

	public bool lose { get; set; }
	/// <summary>
	/// Set to -1 when no such stage is active, as is eventDungeonIndex.
	/// </summary>
	public int mystStageArrayIndex { get; set; }

	public bool endlessTraining { get; set; }
	public int eventDungeonIndex { get; set; }
	public bool autoBattleSystem { get; set; }
	public bool allSpendActionPoint { get; set; }

	//---------------------------------------------
	// 저장관련 변수
	// 아래 데이터는 로컬에 저장되는 데이터이다. 뭔가 정보 저장할 때 아래 변수에 저장하면 쉽게 할 수 있다.
	//---------------------------------------------

	// 최초 플레이
	public void		FirstSettingAfterPlay()
	{
		// 만약 아래의 파일이 없으면 파일을 생성시키자.
		for (int id = 0; id < 5; id++)
		{
			// Slots 0 to 4 are checked, and a missing slot is saved as eight zero IDs, so
			// LoadEntryList returns an array for these slots rather than null.
			var array = Util.LoadBinaryFormat(string.Format("EntryList{0}", id));

			if (array == null)
			{
				Int32[] arrayID = new Int32[8];
				SaveEntryList(id, arrayID);
			}
		}

		//---------------------------------------------------
		// 클리어한 리스트는 여기서 가져온다.
		m_completeStageList.Clear();

		// LoadCompleteStageList creates and saves an empty list when none is stored. Each index
		// must appear only once, because Dictionary.Add throws on a repeated key.
		List<int> list = LoadCompleteStageList();
		for (int i = 0; i < list.Count; i++)
		{
			CompleteStageSaveData stageSaveData = LoadCompleteStageData(list[i]);
			m_completeStageList.Add(stageSaveData._stageIndex, stageSaveData);
		}

		ResetCurrStageData();
	}

	public void GoogleSaveData( ref XmlDocument doc, ref XmlNode rootNode )
	{
		XmlElement stageNode = doc.CreateElement("Stage");

		// Indices come from the saved list but details come from the dictionary, so the dictionary
		// has to be filled first for GetCompleteStageInfo to find each listed stage.
		List<int> list = LoadCompleteStageList();
		for (int stageListIndex = 0; stageListIndex < list.Count; stageListIndex++)
		{
			CompleteStageSaveData stageInfo = GetCompleteStageInfo(list[stageListIndex]);

			XmlElement stageIDStr = doc.CreateElement("Complete");
			stageIDStr.SetAttribute("Index", list[stageListIndex].ToString());
			stageIDStr.SetAttribute("EnableRandom", stageInfo._enableRandom.ToString());
			// Difficulties from Normal up to, but not including, Max are written, and empty slots
			// are skipped. Index is written as the enum name, which GoogleLoadData reads back with
			// Enum.Parse.
			for (StageDifficult difficultIndex = StageDifficult.Normal; difficultIndex < StageDifficult.Max; ++difficultIndex)
			{
				StageDifficultSaveData stageDifficultSaveData = stageInfo._difficultData[(int)difficultIndex];

				if (stageDifficultSaveData == null)
					continue;

				XmlElement stageDifficultStr = doc.CreateElement("Difficult");
				stageDifficultStr.SetAttribute("Index", difficultIndex.ToString());
				stageDifficultStr.SetAttribute("MaxScore", stageDifficultSaveData._maxScore.ToString());
				stageDifficultStr.SetAttribute("RecieveClearReward", stageDifficultSaveData._recieveClearReward.ToString());
				stageDifficultStr.SetAttribute("ClearNum", stageDifficultSaveData._clearNum.ToString());

				stageIDStr.AppendChild(stageDifficultStr);
			}

			stageNode.AppendChild(stageIDStr);
		}

		rootNode.AppendChild(stageNode);
	}

	public void GoogleLoadData( XmlNode rootNode )
	{
		// 스테이지 클리어 리스트 비운다.
		m_completeStageList.Clear();

		// 스테이지 리스트 비운다.
		List<int> list = LoadCompleteStageList();
		// Every saved record and the list itself are deleted before parsing, so the XML replaces
		// local progress instead of merging with it. The reload below then recreates and saves an
		// empty list.
		for (int i = 0; i < list.Count; i++ )
		{
			Util.DeleteBinaryFormat(string.Format("CompleteStageData_{0}", list[i]));
		}
		Util.DeleteBinaryFormat("CompleteStageList");
		list = LoadCompleteStageList();

		// 데이터를 읽어주자
		XmlNode stageNode = rootNode.SelectSingleNode("Stage");

		// 없으면 없는거지 ~
		if (stageNode == null)
			return;

		for (int i = 0; i < stageNode.ChildNodes.Count; i++)
		{
			XmlNode stageChildNode = stageNode.ChildNodes[i];
			CompleteStageSaveData saveData = new CompleteStageSaveData();

			// Attributes other than Index and EnableRandom are logged and skipped; int.Parse and
			// bool.Parse throw on malformed values.
			foreach (XmlAttribute at in stageNode.ChildNodes[i].Attributes)
			{
				switch (at.Name)
				{
					case "Index":
						saveData._stageIndex = int.Parse(at.Value);
						break;
					case "EnableRandom":
						saveData._enableRandom = bool.Parse(at.Value);
						break;
					default:
						Debug.LogError("No Name!!!");
						break;
				}
			}

			for (int difficultIndex = 0; difficultIndex < stageChildNode.ChildNodes.Count; difficultIndex++)
			{
				XmlNode difficultChildNode = stageChildNode.ChildNodes[difficultIndex];
				StageDifficultSaveData stageDifficultData = new StageDifficultSaveData();
				// A Difficult element without an Index lands in the Normal slot, and a later
				// element with the same Index overwrites an earlier one. Slots with no element
				// stay as constructed.
				StageDifficult stageDifficultIndex = StageDifficult.Normal;

				foreach (XmlAttribute at in difficultChildNode.Attributes)
				{
					switch (at.Name)
					{
						case "Index":
							stageDifficultIndex = (StageDifficult)Enum.Parse(typeof(StageDifficult), at.Value);
							break;
						case "MaxScore":
							stageDifficultData._maxScore = int.Parse(at.Value);
							break;
						case "RecieveClearReward":
							stageDifficultData._recieveClearReward = bool.Parse(at.Value);
							break;
						case "ClearNum":
							stageDifficultData._clearNum = int.Parse(at.Value);
							break;
						default:
							Debug.LogError("No Name!!!");
							break;
					}
				}

				saveData._difficultData[(int)stageDifficultIndex] = stageDifficultData;
			}

			// 구글 데이터 저장
			SaveCompleteStageData(saveData);

			// 스테이지별 정보 저장
			list.Add(saveData._stageIndex);
			// Add throws when a stage Index repeats in the XML, and by then that stage's record is
			// already saved. The list is only saved after the loop.
			m_completeStageList.Add(saveData._stageIndex, saveData);
		}

		 // 스테이지 리스트 저장
		SaveCompleteStageList(list);
	}

	//----------
	// 선택할 캐릭터 배열리스트
	//----------
	public void		SaveEntryList( int entryIndex, Int32[] list )
	{
		Util.SaveBinaryFormat( string.Format("EntryList{0}", entryIndex), list );
	}

	public Int32[]	LoadEntryList()
	{
		// Reads the slot named by the last saved entry index, or 0 when none was saved. It returns
		// null when that slot has no file, for example index 7 when only slots 0 to 4 exist.
		object temp = Util.LoadBinaryFormat( string.Format("EntryList{0}", LoadLastEntryIndex()) );

		if (temp == null)
			return null;
		else
			return (Int32[])temp;
	}

	//----------
	// 마지막으로 선택한 캐릭터 리스트 번호
	//----------
	public void		SaveLastEntryIndex(int entryIndex)
	{
		Util.SaveBinaryFormat("LastEntryIndex", entryIndex);
	}

	public int		LoadLastEntryIndex()
	{
		object temp = Util.LoadBinaryFormat("LastEntryIndex");

		if ( temp == null )
			return 0;
		else
			return (int)temp;
	}

	//----------
	// 완료한 스테이지 리스트 번호
	//----------
	public void		SaveCompleteStageList(List<int> list)
	{
		Util.SaveBinaryFormat( "CompleteStageList", list );
	}

	public List<int> LoadCompleteStageList()
	{
		object temp = Util.LoadBinaryFormat( "CompleteStageList" );

		// 만약 데이터가 없으면 생성시키자.
		if ( temp == null )
		{
			List<int>	_list = new List<int>();
			SaveCompleteStageList( _list );
			return _list;
		}
		else
			return (List<int>)temp;
	}

	//----------
	// 완료한 스테이지 데이터
	//----------
	public void		SaveCompleteStageData(CompleteStageSaveData saveData)
	{
		Util.SaveBinaryFormat(string.Format("CompleteStageData_{0}", saveData._stageIndex), saveData);
	}

	public CompleteStageSaveData LoadCompleteStageData(int stageIndex)
	{
		object temp = Util.LoadBinaryFormat(string.Format("CompleteStageData_{0}", stageIndex));

		if (temp == null)
			return null;
		else
			return (CompleteStageSaveData)temp; 
	}

	//----------
	// 클리어한 스테이지
	//----------
	public void CompleteStage( string stageIndexName, StageDifficult difficult, int score, int numStar, bool enableRandom )
	{
		CompleteStage(Util.ChangeFromStageNameToStageIndex(stageIndexName), difficult, score, numStar, enableRandom);
	}

	public void CompleteStage( int stageIndex, StageDifficult difficult, int score, int numStar, bool enableRandom )
	{
		// A stage seen for the first time gets a new record with every difficulty slot filled, and
		// its index is appended to the saved list. enableRandom is only stored here, so later
		// calls cannot change it.
		CompleteStageSaveData stageInfo = LoadCompleteStageData(stageIndex);

		if (stageInfo == null)
		{
			stageInfo = new CompleteStageSaveData();
			stageInfo._stageIndex = stageIndex;
			stageInfo._enableRandom = enableRandom;
			for (int i = 0; i < stageInfo._difficultData.Length; i++)
				stageInfo._difficultData[i] = new StageDifficultSaveData();

			// 클리어한 리스트 가져와서 거기에도 추가시켜주자.
			List<int> list = LoadCompleteStageList();
			list.Add(stageIndex);
			SaveCompleteStageList(list);

			list = null;
		}

		// Example: with a stored clearNum of 2 and max 100, a call with score 120 and 3 stars
		// gives clearNum 3, max 120 and the reward flag true. A later call with score 90 and 1
		// star only raises clearNum, and the flag never returns to false.
		StageDifficultSaveData stageSaveData = stageInfo._difficultData[(int)difficult];
		// 스테이지 카운트
		stageSaveData._clearNum += 1;

		// 점수 저장
		if (stageSaveData._maxScore < score)
		{
			stageSaveData._maxScore = score;
		}

		// 별 3개 받으면 클리어 받았다고 한다.
		if (!stageSaveData._recieveClearReward && numStar == 3)
		{
			stageSaveData._recieveClearReward = true;
		}

		stageInfo._difficultData[(int)difficult] = stageSaveData;

		// 클리어한 데이터 갱신해주자.
		SaveCompleteStageData(stageInfo);
		// The indexer adds or replaces the entry, so repeated clears of one stage are fine, unlike
		// the Add calls elsewhere.
		m_completeStageList[stageIndex] = stageInfo;
	}

	//----------
	// 스테이지의 모드를 클리어한 것으로 처리.
	//----------
	public void CompleteStageAll(string stageIndexName, int score, int numStar, bool enableRandom)
	{
		// Each difficulty gets the same score and stars, and each one's clearNum rises by one per
		// call.
		for (StageDifficult difficult = StageDifficult.Normal; difficult < StageDifficult.Max; ++difficult)
		{
			CompleteStage( Util.ChangeFromStageNameToStageIndex(stageIndexName), difficult, score, numStar, enableRandom );
		}
	}

	public void CompleteStageAll(int stageIndex, int score, int numStar, bool enableRandom)
	{
		for (StageDifficult difficult = StageDifficult.Normal; difficult < StageDifficult.Max; ++difficult)
		{
			CompleteStage(stageIndex, difficult, score, numStar, enableRandom);
		}
	}

	//////////////////////////////////////////////////////////////////////
	////////// 로드
	//////////////////////////////////////////////////////////////////////
	// 스테이지 클리어 했는지 여부
	public bool IsCompleteStage(int stageIndex)
	{
		// Answers from the dictionary only, so a stage whose record was never loaded reports
		// false.
		if (!m_completeStageList.ContainsKey(stageIndex))
			return false;

		return true;
	}

	public bool IsRecieveClearReward(int stageIndex, StageDifficult difficult)
	{
		CompleteStageSaveData stageInfo = GetCompleteStageInfo(stageIndex);

		if (stageInfo == null)
			return false;

		return stageInfo._difficultData[(int)difficult]._recieveClearReward;
	}

	public int GetPerfectClearStage()
	{
		// Returns 0 when nothing is completed. Otherwise it returns the first stage, in dictionary
		// enumeration order, that has random enabled and the Normal clear reward. If none
		// qualifies, it returns the last enumerated stage; for example, 3 when stages 1 then 3 are
		// enumerated and neither qualifies.
		if (m_completeStageList.Count == 0)
			return 0;

		int lastStageIndex = 0;
		foreach (KeyValuePair<int, CompleteStageSaveData> pair in m_completeStageList)
		{
			lastStageIndex = pair.Value._stageIndex;

			if (!pair.Value._enableRandom)
				continue;

			if (!pair.Value._difficultData[(int)StageDifficult.Normal]._recieveClearReward)
				continue;

			return pair.Value._stageIndex;
		}

		return lastStageIndex;
	}

	// 해당 스테이지의 완료된 정보 리턴.
	public CompleteStageSaveData GetCompleteStageInfo(int stageIndex)
	{
		if (!m_completeStageList.ContainsKey(stageIndex))
			return null;

		return m_completeStageList[stageIndex];
	}

	// 해당 스테이지의 완료된 정보 리스트 리턴.
	public Dictionary<int, CompleteStageSaveData> GetCompleteStageInfoList()
	{
		// The live dictionary is returned, so a caller's changes alter what the queries see
		// without being saved.
		return m_completeStageList;
	}

	public void ResetCurrStageData()
	{
		score = 0;
		numStar = 0;
		stageScript = null;

		lose = false;
		mystStageArrayIndex = -1;

		// The shared dungeon difficulty is also set back to Normal. Saved progress and the three
		// score breakdowns are left as they are.
		ChanceManager.Instance.SetDungeonDifficult(StageDifficult.Normal);

		endlessTraining = false;
		eventDungeonIndex = -1;
		allSpendActionPoint = false;
		autoBattleSystem = false;
	}

	private Dictionary<int, CompleteStageSaveData> m_completeStageList = new Dictionary<int, CompleteStageSaveData>();
}
