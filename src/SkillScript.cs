/*
 * Loads skill definitions from an XML text resource into SkillScript objects and stores each one
 * in two caller-supplied dictionaries, one keyed by numeric index and one by text index name.
 * LoadSkillScript walks the children of the ROOT element, and LoadXmlData turns each child into
 * one SkillScript from its attributes. LoadXmlData then passes every child element of that skill
 * node to LoadLevelData. LoadLevelData picks a level slot from its Level attribute, fills buffs
 * through LoadBuffData and numbers through LoadSkillInfo, then builds that level's explanation
 * text by replacing placeholders. Reset must run before loading or copying, because it creates the
 * level slots the other methods write into.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

#region SkillScript
// 스킬 데이터.
public class SkillScript
{
	/// <summary>
	/// Key in the index dictionary. It stays -1 from Reset when the node has no Index attribute, so
	/// two such nodes collide on Add.
	/// </summary>
	public int				_skillIndex;												// 스킬 인덱스

	/// <summary>
	/// Key in the name dictionary, lookup key for the display name, and prefix of the explanation
	/// text key.
	/// </summary>
	public string			_skillIndexName;											// 스킬 이름 텍스트용 인덱스
	public string			_skillName;													// 스킬 이름

	// 스킬 공격 형태
	public bool				_passiveSkill;												// 패시브 스킬인지
	public SkillType 		_skillType;													// 스킬 종류

	// 디버스 함수.
	public bool				_enableLearn;												// 학습 가능여부
	public TargetType		_skillTargetType;											// 사용될 타겟
	public SkillActionType 	_skillActionType;											// 스킬 액션 타입
	public bool				_noDuplicate;												// 스킬 중복 불가
	public bool				_noPurification;											// 스킬 해제 불가
	public bool				_noRegist;													// 스킬 저항 불가
	public bool				_overlap;													// 상태 중첩
	public bool				_goodBuff;													// 유리한 상태인지
	public bool				_noAdditional;												// 부가효과 사용여부

	/// <summary>
	/// Five level slots: a Level attribute of 1 to 5 maps to index level - 1. Elements stay null
	/// until Reset fills them.
	/// </summary>
	public SkillLevelData[]	_skillLevelData		= new SkillLevelData[5];				// 스킬 레벨 데이터

	// 생성자.
	public SkillScript()
	{
	}

	// SkillScript 리셋.
	public void Reset()
	{
		_skillIndex			= -1;
		_skillIndexName		= string.Empty;
		_skillName			= string.Empty;
		_passiveSkill		= false;
		_skillType			= SkillType.None;

		// 디버스 함수.
		_enableLearn		= false;
		_skillTargetType	= TargetType.EnemyTarget;
		_skillActionType	= SkillActionType.NormalAttack;
		_noDuplicate		= false;
		_noPurification		= false;
		_noRegist			= false;
		_overlap			= false;
		_goodBuff			= false;
		_noAdditional		= false;

		// Replaces every slot with a new, reset SkillLevelData rather than clearing the old one,
		// so earlier level data is discarded.
		for (int i = 0; i < _skillLevelData.Length; ++i)
		{
			SkillLevelData temp = new SkillLevelData();
			temp.Reset();
			_skillLevelData[i] = temp;
		}
	}

	// Data 카피.
	public void CopyData(SkillScript data)
	{
		_skillIndex			= data._skillIndex;
		_skillIndexName		= data._skillIndexName;
		_skillName			= data._skillName;
		_passiveSkill		= data._passiveSkill;
		_skillType			= data._skillType;

		// 디버스 함수.
		_enableLearn		= data._enableLearn;
		_skillTargetType	= data._skillTargetType;
		_skillActionType	= data._skillActionType;
		_noDuplicate		= data._noDuplicate;
		_noPurification		= data._noPurification;
		_noRegist			= data._noRegist;
		_overlap			= data._overlap;
		_goodBuff			= data._goodBuff;
		_noAdditional		= data._noAdditional;

		// Needs non-null slots on both objects, that is, both Reset first. SkillLevelData.CopyData
		// appends the source buffs to the target list, so a freshly Reset target ends up with the
		// same buff count as the source.
		for (int i = 0; i < _skillLevelData.Length; ++i)
		{
			_skillLevelData[i].CopyData(data._skillLevelData[i]);
		}
	}

	// 스킬 스크립트 로드.
	public static void LoadSkillScript(string fileName, ref Dictionary<int, SkillScript> list,
		ref SortedDictionary<string, SkillScript> listByIndexName)
	{
		// 파일을 읽어 드림.
		TextAsset asset = (Resources.Load(fileName) as TextAsset);

		// Throws if the resource is missing or is not a TextAsset, because asset is then null.
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(asset.text);

		// Every child of ROOT is read as one skill, whatever its element name.
		XmlNode root = doc.SelectSingleNode("ROOT");

		for (int i = 0; i < root.ChildNodes.Count; ++i)
		{
			XmlNode node = root.ChildNodes[i];
			SkillScript data = LoadXmlData(node);
			// Both Add calls throw on a duplicate key, and the same object goes into both maps. If
			// the second Add throws, the first map already holds the entry.
			list.Add(data._skillIndex, data);
			listByIndexName.Add(data._skillIndexName, data);
		}
	}

	// Xml Data Load.
	private static SkillScript LoadXmlData(XmlNode node)
	{
		SkillScript data = new SkillScript();
		// Reset sets defaults for any attribute left out and creates the level slots that
		// LoadLevelData indexes.
		data.Reset();

		for (int i = 0; i < node.Attributes.Count; ++i)
		{
			XmlAttribute attr = node.Attributes[i];

			// Unknown attribute names are only logged. A malformed value throws from int.Parse,
			// bool.Parse or Enum.Parse and stops the whole load.
			switch (attr.Name)
			{
				case "Index":
					{
						data._skillIndex = int.Parse(attr.Value);
						break;
					}
				case "IndexName":
					{
						data._skillIndexName = attr.Value;
						break;
					}
				case "PassiveSkill":
					{
						data._passiveSkill = bool.Parse(attr.Value);
						break;
					}
				case "Type":
					{
						// Enum.Parse is case-sensitive here and accepts either a member name or a
						// numeric string.
						data._skillType = (SkillType)Enum.Parse(typeof(SkillType), attr.Value);
						break;
					}
				case "EnableLearn":
					{
						data._enableLearn = bool.Parse(attr.Value);
						break;
					}
				case "Target":
					{
						data._skillTargetType = (TargetType)Enum.Parse(typeof(TargetType), attr.Value);
						break;
					}
				case "ActionType":
					{
						data._skillActionType = (SkillActionType)Enum.Parse(typeof(SkillActionType), attr.Value);
						break;
					}
				case "NoDuplicate":
					{
						data._noDuplicate = bool.Parse(attr.Value);
						break;
					}
				case "NoPurification":
					{
						data._noPurification = bool.Parse(attr.Value);
						break;
					}
				case "NoRegist":
					{
						data._noRegist = bool.Parse(attr.Value);
						break;
					}
				case "Overlap":
					{
						data._overlap = bool.Parse(attr.Value);
						break;
					}
				case "GoodBuff":
					{
						data._goodBuff = bool.Parse(attr.Value);
						break;
					}
				case "NoAdditional":
					{
						data._noAdditional = bool.Parse(attr.Value);
						break;
					}
				default:
					{
						Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
						break;
					}
			}
		}

		// 대사 텍스트...
		data._skillName = ScriptManager.Instance.GetText(data._skillIndexName);
		// Falls back to the raw index name when no text entry is found, so _skillName is not left
		// null.
		if (data._skillName == null)
		{
			data._skillName = data._skillIndexName;
		}

		// 스킬 레벨 데이터 로드.
		for (int i = 0; i < node.ChildNodes.Count; ++i)
		{
			// Every child element is treated as level data, whatever its name.
			XmlNode node2 = node.ChildNodes[i];
			LoadLevelData(ref data, node2);
		}

		return data;
	}

	// Xml Level Data Load.
	private static void LoadLevelData(ref SkillScript data, XmlNode node)
	{
		// Defaults to level 1 when Level is absent. A value outside 1 to 5 makes level - 1 fall
		// outside the five-slot array and throws. Two nodes with the same level share a slot:
		// buffs accumulate and SkillData values overwrite.
		int level = 1;

		for (int i = 0; i < node.Attributes.Count; ++i)
		{
			XmlAttribute attr = node.Attributes[i];

			switch (attr.Name)
			{
				case "Level":
					{
						level = int.Parse(attr.Value);
						break;
					}
				default:
					{
						Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
						break;
					}
			}
		}

		// Buff children are appended in document order, and that position decides which
		// placeholder prefix refers to them. Children other than Buff and SkillData are ignored
		// without a log.
		for (int i = 0; i < node.ChildNodes.Count; ++i)
		{
			XmlNode node2 = node.ChildNodes[i];

			switch (node2.Name)
			{
				case "Buff":
					{
						BuffData buffData = new BuffData();
						buffData.Reset();
						LoadBuffData(ref buffData, node2);
						// Adds to the list of the slot chosen by level, after any buffs already
						// there.
						data._skillLevelData[level - 1]._buffList.Add(buffData);
						break;
					}
				case "SkillData":
					{
						// The element is a class instance, so LoadSkillInfo fills the stored slot
						// directly.
						LoadSkillInfo(ref data._skillLevelData[level - 1], node2);
						break;
					}
			}
		}

		// 대사 텍스트...
		string explainIndex = string.Format("{0}Explain", data._skillIndexName);
		string explain = ScriptManager.Instance.GetText(explainIndex, true);

		// With no text entry, _explain keeps the empty string set by Reset.
		if (explain != null)
		{
			// Each placeholder is replaced with the current slot's value. For example, with
			// _pAtkPercent 150, "$PAttack%" becomes "150%".
			explain = explain.Replace("$ConnectionTurn", data._skillLevelData[level - 1]._connectionTurn.ToString());
			explain = explain.Replace("$PAttack", data._skillLevelData[level - 1]._pAtkPercent.ToString());
			explain = explain.Replace("$MAttack", data._skillLevelData[level - 1]._mAtkPercent.ToString());
			// When no status is applied, $ApplyStatus and $ApplyValue stay in the text literally.
			if (data._skillLevelData[level - 1]._applyStatus != StatusIndex.None)
			{
				// The status name comes from the text table, keyed by the enum member name.
				explain = explain.Replace("$ApplyStatus", ScriptManager.Instance.GetText(data._skillLevelData[level - 1]._applyStatus.ToString()));
				explain = explain.Replace("$ApplyValue", data._skillLevelData[level - 1]._applyStatusValue.ToString());
			}
			// Only the z extent of the radius is shown.
			explain = explain.Replace("$RadiusZ", string.Format("{0}", data._skillLevelData[level - 1]._radiusSize.z));
			// Unprefixed placeholders refer to buff 0, "$1…" to buff 1 and "$2…" to buff 2.
			// Placeholders for buffs that do not exist stay in the text unchanged, and buffs after
			// the third have no placeholders.
			if (data._skillLevelData[level - 1]._buffList.Count > 0)
			{
				explain = explain.Replace("$KeepTurn", string.Format("{0}", data._skillLevelData[level - 1]._buffList[0]._keepTurn));
				explain = explain.Replace("$Value", string.Format("{0}", data._skillLevelData[level - 1]._buffList[0]._value));
				explain = explain.Replace("$MaxValue", string.Format("{0}", data._skillLevelData[level - 1]._buffList[0]._maxValue));
				explain = explain.Replace("$TargetValue", string.Format("{0}", data._skillLevelData[level - 1]._buffList[0]._targetValue));
				explain = explain.Replace("$AddBuffKeepTurn", string.Format("{0}", data._skillLevelData[level - 1]._buffList[0]._addBuffKeepTurn));
				// Shows only the longest extent of the check tile size.
				explain = explain.Replace("$CheckTile", string.Format("{0}", data._skillLevelData[level - 1]._buffList[0]._checkTileSize.GetLongestSize()));
				if (data._skillLevelData[level - 1]._buffList[0]._statIndex != StatusIndex.None)
				{
					// Unlike $ApplyStatus, this name comes from Util.StatusIndexToString, not from
					// the text table.
					explain = explain.Replace("$Status", Util.StatusIndexToString(data._skillLevelData[level - 1]._buffList[0]._statIndex));
				}
			}
			// Same substitutions as the block above, for the second buff under the "$1" prefix.
			if (data._skillLevelData[level - 1]._buffList.Count > 1)
			{
				explain = explain.Replace("$1KeepTurn", string.Format("{0}", data._skillLevelData[level - 1]._buffList[1]._keepTurn));
				explain = explain.Replace("$1Value", string.Format("{0}", data._skillLevelData[level - 1]._buffList[1]._value));
				explain = explain.Replace("$1MaxValue", string.Format("{0}", data._skillLevelData[level - 1]._buffList[1]._maxValue));
				explain = explain.Replace("$1TargetValue", string.Format("{0}", data._skillLevelData[level - 1]._buffList[1]._targetValue));
				explain = explain.Replace("$1AddBuffKeepTurn", string.Format("{0}", data._skillLevelData[level - 1]._buffList[1]._addBuffKeepTurn));
				explain = explain.Replace("$1CheckTile", string.Format("{0}", data._skillLevelData[level - 1]._buffList[1]._checkTileSize.GetLongestSize()));
				if (data._skillLevelData[level - 1]._buffList[1]._statIndex != StatusIndex.None)
				{
					explain = explain.Replace("$1Status", Util.StatusIndexToString(data._skillLevelData[level - 1]._buffList[1]._statIndex));
				}
			}
			// Same substitutions for the third buff under the "$2" prefix.
			if (data._skillLevelData[level - 1]._buffList.Count > 2)
			{
				explain = explain.Replace("$2KeepTurn", string.Format("{0}", data._skillLevelData[level - 1]._buffList[2]._keepTurn));
				explain = explain.Replace("$2Value", string.Format("{0}", data._skillLevelData[level - 1]._buffList[2]._value));
				explain = explain.Replace("$2MaxValue", string.Format("{0}", data._skillLevelData[level - 1]._buffList[2]._maxValue));
				explain = explain.Replace("$2TargetValue", string.Format("{0}", data._skillLevelData[level - 1]._buffList[2]._targetValue));
				explain = explain.Replace("$2AddBuffKeepTurn", string.Format("{0}", data._skillLevelData[level - 1]._buffList[2]._addBuffKeepTurn));
				explain = explain.Replace("$2CheckTile", string.Format("{0}", data._skillLevelData[level - 1]._buffList[2]._checkTileSize.GetLongestSize()));
				if (data._skillLevelData[level - 1]._buffList[2]._statIndex != StatusIndex.None)
				{
					explain = explain.Replace("$2Status", Util.StatusIndexToString(data._skillLevelData[level - 1]._buffList[2]._statIndex));
				}
			}
			// Stored on this level only. It is built after all of this node's children, so it
			// reflects the slot's values at that point, including any left by an earlier node with
			// the same level.
			data._skillLevelData[level - 1]._explain = explain;
		}
	}

	// Xml Buff Data Load.
	private static void LoadBuffData(ref BuffData data, XmlNode node)
	{
		// Each recognised attribute overwrites one field of the reset buff, and attributes that
		// are absent keep their reset values.
		for (int i = 0; i < node.Attributes.Count; ++i)
		{
			XmlAttribute attr = node.Attributes[i];

			switch (attr.Name)
			{
				case "KeepTurn":
					{
						data._keepTurn = int.Parse(attr.Value);
						break;
					}
				case "Type":
					{
						data._buffType = (BuffType)Enum.Parse(typeof(BuffType), attr.Value);
						break;
					}
				case "Effect":
					{
						data._effectName = attr.Value;
						break;
					}
				case "ActiveMessage":
					{
						data._activeMessage = (ActionEventMessage)Enum.Parse(typeof(ActionEventMessage), attr.Value);
						break;
					}
				case "TargetIndex":
					{
						data._targetIndex = (BuffTargetIndex)Enum.Parse(typeof(BuffTargetIndex), attr.Value);
						break;
					}
				case "Status":
					{
						data._statIndex = (StatusIndex)Enum.Parse(typeof(StatusIndex), attr.Value);
						break;
					}
				case "Value":
					{
						data._value = float.Parse(attr.Value);
						break;
					}
				case "MaxValue":
					{
						data._maxValue = float.Parse(attr.Value);
						break;
					}
				case "AddValue":
					{
						data._addValue = float.Parse(attr.Value);
						break;
					}
				case "CheckTileSizeX":
					{
						// The check tile size is assembled from three separate attributes, so the
						// x, z and shape index can each be left at their reset values.
						data._checkTileSize.x = int.Parse(attr.Value);
						break;
					}
				case "CheckTileSizeZ":
					{
						data._checkTileSize.z = int.Parse(attr.Value);
						break;
					}
				case "CheckTileSizeIndex":
					{
						data._checkTileSize.sizeIndex = (TileSizeIndex)Enum.Parse(typeof(TileSizeIndex), attr.Value);
						break;
					}
				case "TargetStatus":
					{
						// Sets a separate target status field, distinct from the buff's own
						// Status.
						data._targetStatIndex = (StatusIndex)Enum.Parse(typeof(StatusIndex), attr.Value);
						break;
					}
				case "TargetValue":
					{
						data._targetValue = float.Parse(attr.Value);
						break;
					}
				case "TargetValueUp":
					{
						data._targetValueUp = bool.Parse(attr.Value);
						break;
					}
				case "TargetNum":
					{
						data._targetNum = int.Parse(attr.Value);
						break;
					}
				case "TargetNumUp":
					{
						data._targetNumUp = bool.Parse(attr.Value);
						break;
					}
				case "EventMessage":
					{
						data._message = (ActionEventMessage)Enum.Parse(typeof(ActionEventMessage), attr.Value);
						break;
					}
				case "CheckOurTeam":
					{
						data._checkOurTeam = bool.Parse(attr.Value);
						break;
					}
				case "AddBuffKeepTurn":
					{
						data._addBuffKeepTurn = int.Parse(attr.Value);
						break;
					}
				case "AddBuffGood":
					{
						data._addBuffGood = bool.Parse(attr.Value);
						break;
					}
				default:
					{
						Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
						break;
					}
			}
		}
	}

	// Xml 데이터를 로드 한다.
	private static void LoadSkillInfo(ref SkillLevelData data, XmlNode node)
	{
		// Fills one level slot. Fields without a matching attribute keep the values from Reset, or
		// from an earlier node with the same level.
		for (int i = 0; i < node.Attributes.Count; ++i)
		{
			XmlAttribute attr = node.Attributes[i];

			switch (attr.Name)
			{
				case "CoolTime":
					{
						data._coolTime = int.Parse(attr.Value);
						break;
					}
				case "UseMana":
					{
						data._useMana = int.Parse(attr.Value);
						break;
					}
				case "SkillValue1":
					{
						data._skillValue1 = float.Parse(attr.Value);
						break;
					}
				case "SkillValue2":
					{
						data._skillValue2 = float.Parse(attr.Value);
						break;
					}
				case "SkillValue3":
					{
						data._skillValue3 = float.Parse(attr.Value);
						break;
					}
				case "SkillValue4":
					{
						data._skillValue4 = float.Parse(attr.Value);
						break;
					}
				// "PD" and "MD" set the physical and magical attack percentages that $PAttack and
				// $MAttack show.
				case "PD":
					{
						data._pAtkPercent = int.Parse(attr.Value);
						break;
					}
				case "MD":
					{
						data._mAtkPercent = int.Parse(attr.Value);
						break;
					}
				case "AttackerStatus":
					{
						data._attackerStatus = bool.Parse(attr.Value);
						break;
					}
				case "ApplyStatus":
					{
						data._applyStatus = (StatusIndex)Enum.Parse(typeof(StatusIndex), attr.Value);
						break;
					}
				case "ApplyStatusValue":
					{
						data._applyStatusValue = float.Parse(attr.Value);
						break;
					}
				case "ConnectionTurn":
					{
						data._connectionTurn = int.Parse(attr.Value);
						break;
					}
				// Range and radius shapes default to Rhomboidal from Reset unless their SizeIndex
				// attribute is given.
				case "RangeX":
					{
						data._rangeSize.x = int.Parse(attr.Value);
						break;
					}
				case "RangeZ":
					{
						data._rangeSize.z = int.Parse(attr.Value);
						break;
					}
				case "RangeSizeIndex":
					{
						data._rangeSize.sizeIndex = (TileSizeIndex)Enum.Parse(typeof(TileSizeIndex), attr.Value);
						break;
					}
				case "RadiusX":
					{
						data._radiusSize.x = int.Parse(attr.Value);
						break;
					}
				case "RadiusZ":
					{
						data._radiusSize.z = int.Parse(attr.Value);
						break;
					}
				case "RadiusSizeIndex":
					{
						data._radiusSize.sizeIndex = (TileSizeIndex)Enum.Parse(typeof(TileSizeIndex), attr.Value);
						break;
					}
				case "CameraZoom":
					{
						data._cameraZoom = int.Parse(attr.Value);
						break;
					}
				case "CameraShakingPower":
					{
						data._cameraShakingPower = int.Parse(attr.Value);
						break;
					}
				case "CameraShakingTime":
					{
						data._cameraShakingTime = int.Parse(attr.Value);
						break;
					}
				case "ActiveSkillMessage":
					{
						data._activeSkillMessage = (ActionEventMessage)Enum.Parse(typeof(ActionEventMessage), attr.Value);
						break;
					}
				case "UseEssence":
					{
						data._useEssence = bool.Parse(attr.Value);
						break;
					}
				case "UseEssenceIndex":
					{
						data._useEssenceIndex = (UseEssenceIndex)Enum.Parse(typeof(UseEssenceIndex), attr.Value);
						break;
					}
				default:
					{
						// As in the other parsers, an unknown attribute is logged and skipped.
						Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
						break;
					}
			}
		}
	}
	
}
#endregion
