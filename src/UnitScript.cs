/*
 * Holds the design record of one unit and loads the whole unit table from an XML text resource
 * into three lookups. LoadUnitScript walks the children of ROOT, builds each record with
 * LoadXmlData and sets its display name from the text table by index name. It then adds the record
 * to the maps by index, by index name and by Category1. LoadXmlData starts from Reset defaults, so
 * an absent attribute keeps its default, and unknown attributes or child nodes are only logged.
 * CopyData copies a record into fresh grade objects, and GetSkillIndex reads one slot of one
 * grade.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Design record of one unit, filled from one UnitScript element of the unit table (the form
/// UTScene saves): basic attributes, a DetailInfo child and six GradeData_N children.
/// </summary>
public class UnitScript
{
	public int					_unitIndex;			//유닛 인덱스
	public string				_unitIndexName;		//유닛 인덱스 이름
	public string				_unitName;			//실제 이름
	public int					_startGrade;		//시작 등급
	public int					_maxGrade;			//최대 등급
	public int					_potentialGrade;	//환생으로 오를 수 있는 등급
	public UnitType				_unitType;			//직업

	public bool					_combination;		//조합 가능 여부
	public bool					_soulStone;			//영혼석 존재 여부
	public int					_startLevel;		//시작 레벨
	public UnitWeapon			_left;				//주무기
	public UnitWeapon			_right;				//부무기
	public Gender				_gender;			//성별
	public UnitCategory1		_category1;			//분류1
	public AiType				_aiType;			//ai 타입
	/// <summary>
	/// Index is grade minus one, filled from the DetailInfo attributes Image1 to Image6.
	/// </summary>
	public bool[]				_haveImage		= new bool[6];		//등급별 이미지 보유 여부

	/// <summary>
	/// Index is grade minus one. Reset fills all six with empty objects, so a grade with no
	/// GradeData child keeps zero counts and every skill slot 0.
	/// </summary>
	public UnitGradeScript[]	_gradeScript	= new UnitGradeScript[6];	//등급별 정보

	//--------------------------------------------------------
	//초기화
	public void Reset()
	{
		_unitIndex		= 0;
		_unitIndexName	= string.Empty;
		_unitName		= string.Empty;
		_startGrade		= 1;
		_maxGrade		= 1;
		_potentialGrade	= 1;
		_unitType		= UnitType.None;

		_combination	= false;
		_soulStone		= false;
		_startLevel		= 1;
		_left			= UnitWeapon.None;
		_right			= UnitWeapon.None;
		_gender			= Gender.None;
		_category1		= UnitCategory1.None;
		_aiType			= AiType.None;

		for(int i=0; i<_haveImage.Length; ++i)
			_haveImage[i] = false;

		for(int i=0; i<_gradeScript.Length; ++i)
			_gradeScript[i] = new UnitGradeScript();
	}

	//--------------------------------------------------------
	//복사 (등급 정보는 새로 만든다)
	public void CopyData(UnitScript data)
	{
		_unitIndex		= data._unitIndex;
		_unitIndexName	= data._unitIndexName;
		_unitName		= data._unitName;
		_startGrade		= data._startGrade;
		_maxGrade		= data._maxGrade;
		_potentialGrade	= data._potentialGrade;
		_unitType		= data._unitType;

		_combination	= data._combination;
		_soulStone		= data._soulStone;
		_startLevel		= data._startLevel;
		_left			= data._left;
		_right			= data._right;
		_gender			= data._gender;
		_category1		= data._category1;
		_aiType			= data._aiType;

		for(int i=0; i<_haveImage.Length; ++i)
			_haveImage[i] = data._haveImage[i];

		// Each grade gets a new object and its own skill array, so later edits to this copy's
		// grades leave the source record unchanged.
		for(int i=0; i<_gradeScript.Length; ++i)
		{
			UnitGradeScript grade = new UnitGradeScript();
			grade._enhanceNum = data._gradeScript[i]._enhanceNum;
			grade._numSkillSlot = data._gradeScript[i]._numSkillSlot;
			data._gradeScript[i]._skillIndex.CopyTo(grade._skillIndex, 0);
			_gradeScript[i] = grade;
		}
	}

	//--------------------------------------------------------
	//등급의 슬롯 스킬 인덱스 (0 이면 없음)
	//선택 스킬 슬롯은 플레이어가 배우는 자리라서, selectSkill 이 false 면 비워서 준다.
	public int GetSkillIndex(SkillSlotIndex slotIndex, int grade, bool selectSkill)
	{
		// Every slot from Select1 on in SkillSlotIndex order counts as a select slot: with
		// selectSkill false, Select1 returns 0 without reading the table.
		if(selectSkill == false && slotIndex >= SkillSlotIndex.Select1)
			return 0;

		// grade is 1-based: grade 3 reads _gradeScript[2]; a grade outside 1 to 6 throws
		// IndexOutOfRangeException.
		return _gradeScript[grade-1]._skillIndex[(int)slotIndex];
	}

	//--------------------------------------------------------
	//유닛 스크립트 로드
	public static void LoadUnitScript(	string fileName,
										Dictionary<int, UnitScript> list,
										SortedDictionary<string, UnitScript> listByIndexName,
										Dictionary<UnitCategory1, List<UnitScript> > listByCategory )
	{
		// If the resource is missing or is not a TextAsset, the as cast leaves asset null and
		// reading asset.text throws.
		TextAsset asset = Resources.Load(fileName) as TextAsset;

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(asset.text);

		XmlNode root = doc.SelectSingleNode("ROOT");

		// Every child of ROOT is read as one unit record, whatever its element name.
		for(int i=0; i<root.ChildNodes.Count; ++i)
		{
			UnitScript script = LoadXmlData(root.ChildNodes[i]);
			// 텍스트 스크립트가 먼저 로드되어 있어야 한다.
			script._unitName = ScriptManager.Instance.GetText(script._unitIndexName);

			// Dictionary.Add and SortedDictionary.Add throw on a duplicate key, so each Index and
			// IndexName must be unique in the table; records added before the throw stay in the
			// maps.
			list.Add(script._unitIndex, script);
			listByIndexName.Add(script._unitIndexName, script);

			// A category's list is created the first time it appears, and its units keep file
			// order.
			if(listByCategory.ContainsKey(script._category1) == false)
				listByCategory[script._category1] = new List<UnitScript>();

			listByCategory[script._category1].Add(script);
		}
	}

	private static UnitScript LoadXmlData(XmlNode node)
	{
		UnitScript script = new UnitScript();
		// Defaults first, so the parse below only overwrites what the node sets.
		script.Reset();

		for(int i=0; i<node.Attributes.Count; ++i)
		{
			XmlAttribute attr = node.Attributes[i];
			switch(attr.Name)
			{
			case "Index":
				script._unitIndex = int.Parse(attr.Value);
				break;
			case "IndexName":
				script._unitIndexName = attr.Value;
				break;
			case "StartGrade":
				script._startGrade = int.Parse(attr.Value);
				break;
			case "MaxGrade":
				script._maxGrade = int.Parse(attr.Value);
				break;
			case "PotentialGrade":
				script._potentialGrade = int.Parse(attr.Value);
				break;
			case "Type":
				script._unitType = (UnitType)Enum.Parse(typeof(UnitType), attr.Value);
				break;
			default:
				Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
				break;
			}
		}

		for(int i=0; i<node.ChildNodes.Count; ++i)
		{
			XmlNode childNode = node.ChildNodes[i];
			// DetailInfo holds the remaining attributes; a second DetailInfo overwrites values set
			// by the first.
			if(childNode.Name == "DetailInfo")
			{
				foreach(XmlAttribute attr in childNode.Attributes)
				{
					switch(attr.Name)
					{
					case "Combination":
						script._combination = bool.Parse(attr.Value);
						break;
					case "SoulStone":
						script._soulStone = bool.Parse(attr.Value);
						break;
					case "StartLevel":
						script._startLevel = int.Parse(attr.Value);
						break;
					case "Left":
						script._left = (UnitWeapon)Enum.Parse(typeof(UnitWeapon), attr.Value);
						break;
					case "Right":
						script._right = (UnitWeapon)Enum.Parse(typeof(UnitWeapon), attr.Value);
						break;
					case "Gender":
						script._gender = (Gender)Enum.Parse(typeof(Gender), attr.Value);
						break;
					case "Category1":
						script._category1 = (UnitCategory1)Enum.Parse(typeof(UnitCategory1), attr.Value);
						break;
					case "AIType":
						script._aiType = (AiType)Enum.Parse(typeof(AiType), attr.Value);
						break;
					case "Image1":
					case "Image2":
					case "Image3":
					case "Image4":
					case "Image5":
					case "Image6":
						// The digit after "Image" picks the entry: Image4 gives Substring(5) =
						// "4", so index 3.
						script._haveImage[int.Parse(attr.Name.Substring(5)) - 1] = bool.Parse(attr.Value);
						break;
					default:
						Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
						break;
					}
				}
			}
			else if(childNode.Name.StartsWith("GradeData_"))
			{
				// GradeData_1 ~ GradeData_6
				UnitGradeScript grade = script._gradeScript[int.Parse(childNode.Name.Substring("GradeData_".Length)) - 1];
				// The grade object comes from the number after GradeData_ and is filled in place:
				// GradeData_2 fills _gradeScript[1].
				foreach(XmlAttribute attr in childNode.Attributes)
				{
					switch(attr.Name)
					{
					case "Enhance":
						grade._enhanceNum = int.Parse(attr.Value);
						break;
					case "SkillSlot":
						grade._numSkillSlot = int.Parse(attr.Value);
						break;
					default:
						// 나머지 속성 이름은 SkillSlotIndex 이름, 값은 스킬 인덱스
						if(Enum.IsDefined(typeof(SkillSlotIndex), attr.Name))
						{
							// Example: an attribute Attack="5" stores 5 at
							// _skillIndex[(int)SkillSlotIndex.Attack]; the IsDefined check matches
							// names with exact case.
							SkillSlotIndex slotIndex = (SkillSlotIndex)Enum.Parse(typeof(SkillSlotIndex), attr.Name);
							grade._skillIndex[(int)slotIndex] = int.Parse(attr.Value);
						}
						else
						{
							Debug.Log(string.Format("Invalid Attribute name={0}", attr.Name));
						}
						break;
					}
				}
			}
			else
			{
				// Unknown child nodes are logged and skipped, so the record still loads.
				Debug.Log(string.Format("Invalid XmlNode name={0}", childNode.Name));
			}
		}

		return script;
	}
}
