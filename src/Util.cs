using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Shared helpers: save records, table lookups by name, stat formulas, random rolls, UI grid
/// handling, curves and text.
/// </summary>
public static class Util
{
	#region Save
	// Each record is a binary-formatted object kept as text in PlayerPrefs under its key, so
	// PlayerPrefs.DeleteAll wipes the whole save.
	public static void SaveBinaryFormat(string key, object data)
	{
		BinaryFormatter formatter = new BinaryFormatter();
		using (MemoryStream stream = new MemoryStream())
		{
			formatter.Serialize(stream, data);
			PlayerPrefs.SetString(key, Convert.ToBase64String(stream.ToArray()));
		}
	}

	// null when nothing is saved under the key.
	public static object LoadBinaryFormat(string key)
	{
		if (IsBinaryFormat(key) == false)
			return null;

		BinaryFormatter formatter = new BinaryFormatter();
		using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(PlayerPrefs.GetString(key))))
		{
			return formatter.Deserialize(stream);
		}
	}

	public static void DeleteBinaryFormat(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public static bool IsBinaryFormat(string key)
	{
		return PlayerPrefs.HasKey(key);
	}
	#endregion

	#region Script lookup
	/// <summary>
	/// The rows of a csv table, each split into cells, under its header line of column names.
	/// </summary>
	public static List<string[]> LoadCsvRows(string fileName, out string[] header)
	{
		TextAsset asset = Resources.Load(fileName) as TextAsset;
		string[] lines = asset.text.Replace("\r", string.Empty).Split('\n');
		header = lines[0].Split(',');

		List<string[]> rows = new List<string[]>();
		for(int i=1; i<lines.Length; ++i)
		{
			if(lines[i] != string.Empty)
				rows.Add(lines[i].Split(','));
		}
		return rows;
	}

	// Every lookup by index name gives 0 when the name is unknown.
	public static int ChangeFromUnitNameToUnitIndex(string unitIndexName)
	{
		UnitScript script = ScriptManager.Instance.GetUnitScriptByUnitIndexName(unitIndexName);
		return script == null ? 0 : script._unitIndex;
	}

	public static int ChangeFromSkillNameToSkillIndex(string skillIndexName)
	{
		SkillScript script = ScriptManager.Instance.GetSkillScriptBySkillIndexName(skillIndexName);
		return script == null ? 0 : script._skillIndex;
	}

	public static int ChangeFromItemNameToItemIndex(string itemIndexName)
	{
		ItemScript script = ScriptManager.Instance.GetItemScriptByIndexName(itemIndexName);
		return script == null ? 0 : script._itemIndex;
	}

	public static int ChangeFromStageNameToStageIndex(string stageIndexName)
	{
		StageScript script = ScriptManager.Instance.GetStageScriptByIndexName(stageIndexName);
		return script == null ? 0 : script._stageIndex;
	}

	public static int ChangeFromQuestNameToQuestIndex(string questIndexName)
	{
		QuestScript script = ScriptManager.Instance.GetQuestScriptByIndexName(questIndexName);
		return script == null ? 0 : script._questIndex;
	}

	// The skill book that teaches the skill, 0 when there is none.
	public static int GetItemIndexBySkillIndex(int skillIndex)
	{
		List<ItemScript> bookList = ScriptManager.Instance.GetItemListByType(ItemType.SkillBook);
		for (int i = 0; i < bookList.Count; ++i)
		{
			if (bookList[i]._skillIndex == skillIndex)
				return bookList[i]._itemIndex;
		}
		return 0;
	}

	// Runes are the items EnhanceRune1 (Normal) to EnhanceRune3 (Highest).
	public static int GetEnhanceRuneItemIndexByGrade(ItemGrade grade)
	{
		return ChangeFromItemNameToItemIndex(string.Format("EnhanceRune{0}", (int)grade));
	}

	// Soul stones are named after the unit and grade; every player job shares Player_<grade>.
	public static int GetSoulStoneIndex(int unitIndex, int grade)
	{
		UnitScript script = ScriptManager.Instance.GetUnitScript(unitIndex);
		if (script._unitIndexName.IndexOf("Player") != -1)
			return ChangeFromItemNameToItemIndex(string.Format("Player_{0}", grade));

		return ChangeFromItemNameToItemIndex(string.Format("{0}_{1}", script._unitIndexName, grade));
	}

	// The picture of the highest grade up to this one that has its own image, <index name>_<grade>.
	public static string FindEvolutionImage(UnitScript script, int grade)
	{
		for (int i = grade; i > 1; --i)
		{
			if (i <= script._haveImage.Length && script._haveImage[i - 1])
				return string.Format("{0}_{1}", script._unitIndexName, i);
		}
		return string.Format("{0}_1", script._unitIndexName);
	}

	// The job mark of the player icons; dogs use the attacker mark.
	public static string GetTypeSpriteName(UnitType type)
	{
		if (type == UnitType.Dog)
			type = UnitType.Attacker;

		return string.Format("Player{0}Mark", type);
	}

	public static SkillType ChangeFromUnitTypeToSkillType(UnitType type)
	{
		switch (type)
		{
			case UnitType.Defender:	return SkillType.DefenderSkill;
			case UnitType.Attacker:	return SkillType.AttackerSkill;
			case UnitType.Dog:		return SkillType.DogSkill;
			case UnitType.Ranger:	return SkillType.RangerSkill;
			case UnitType.Magician:	return SkillType.MagicianSkill;
			case UnitType.Healer:	return SkillType.HealerSkill;
		}
		return SkillType.None;
	}

	// Both enums keep the same order, so the values convert by number.
	public static StatusIndex ChangeStatusIndexToEnhanceStatusIndex(EnhanceStatusIndex index)
	{
		return (StatusIndex)(int)index;
	}

	public static EnhanceStatusIndex ChangeEnhanceStatusIndexToStatusIndex(StatusIndex index)
	{
		return (EnhanceStatusIndex)(int)index;
	}

	public static string StatusIndexToString(StatusIndex index)
	{
		return ScriptManager.Instance.GetText(index.ToString(), false);
	}

	public static string StatusIndexToString(EnhanceStatusIndex index)
	{
		return ScriptManager.Instance.GetText(index.ToString(), false);
	}

	public static string EventMsgToString(ActionEventMessage msg)
	{
		return ScriptManager.Instance.GetText(msg.ToString(), false);
	}
	#endregion

	#region Status
	/// <summary>
	/// Stats of a unit at a level and grade: the grade's balance row gives the level 1 stats plus a
	/// gain per level, and a player unit adds the runes it has equipped.
	/// </summary>
	public static UnitStatus CalcStatus(Unit owner, TeamIndex teamIndex, int unitIndex, int level, int grade)
	{
		UnitLevelData levelData = ScriptManager.Instance.GetLevelData(unitIndex, grade);

		UnitStatusData statusData = new UnitStatusData();
		for (StatusIndex i = StatusIndex.None; i < StatusIndex.Max; ++i)
			statusData.SetStatValue(i, levelData._baseStat.GetStatValue(i) + levelData._levelUpStat.GetStatValue(i) * (level - 1));

		EquipData equipData = null;
		if (teamIndex == TeamIndex.PLAYER)
			equipData = UserInfo.Instance.teamData.LoadEquipData(unitIndex);

		UnitStatus status = new UnitStatus();
		status.SetStatus(owner, ScriptManager.Instance.GetUnitScript(unitIndex), level, statusData, equipData, grade);
		return status;
	}

	/// <summary>
	/// Percent of damage that defence removes against an attacker of this level:
	/// 100 * defence / (defence + 100 + 10 * level). 100 defence against level 10 removes 33%.
	/// </summary>
	public static float CalcDefense(float defence, int level)
	{
		return defence * 100.0f / (defence + 100.0f + level * 10.0f);
	}

	/// <summary>
	/// A rune stat is worth its level times a per-level value taken from the stat's enhance range:
	/// the minimum for Normal, the middle for High and the maximum for Highest.
	/// </summary>
	public static float CalcEnhanceValue(ItemGrade grade, EnhanceStatusIndex status, int level)
	{
		EnhanceSkillScript script = ScriptManager.Instance.GetEnhanceSkillScript(status);
		float perLevel = script._min + (script._max - script._min) * ((int)grade - (int)ItemGrade.Normal) * 0.5f;
		return perLevel * level;
	}

	// Sums the old enhancement slots into one stat table.
	public static void GetBonusEnhance(EnhanceSkill[] enhanceList, ref UnitStatusData statusData)
	{
		for (int i = 0; i < enhanceList.Length; ++i)
		{
			if (enhanceList[i] == null)
				continue;

			statusData.AddStatValue(enhanceList[i]._index, enhanceList[i]._value);
		}
	}

	// The level cap of a grade: 20 at grade 1 up to 70 at grade 6.
	public static int GetMaxLevel(UnitSaveData saveData)
	{
		if (saveData.grade < 1 || saveData.grade > 6)
			return 20;

		return saveData.grade * 10 + 10;
	}

	public static bool IsPlayerTeam(TeamIndex teamIndex)
	{
		return teamIndex == TeamIndex.PLAYER || teamIndex == TeamIndex.NPC;
	}

	public static bool IsEnemyTeam(TeamIndex teamIndex)
	{
		return teamIndex == TeamIndex.ENEMY || teamIndex == TeamIndex.ENEMYNPC;
	}
	#endregion

	#region Random
	// Both ends included.
	public static int GetRandomIntValue(int min, int max)
	{
		return UnityEngine.Random.Range(min, max + 1);
	}

	public static float GetRandomFloatValue(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	// percent is out of 100: 10 succeeds one time in ten.
	public static bool IsSuccessChance(float percent)
	{
		return UnityEngine.Random.Range(0.0f, 100.0f) < percent;
	}

	public static EnhanceStatusIndex GetRandomEnhanceStatus()
	{
		return (EnhanceStatusIndex)UnityEngine.Random.Range((int)EnhanceStatusIndex.MaxHealthPoint, (int)EnhanceStatusIndex.Max);
	}
	#endregion

	#region Instance
	// Creates the class named className; an unknown name leaves instance as it was.
	public static void CreateInstanceToString<T>(ref T instance, string className) where T : class
	{
		Type type = Type.GetType(className);
		if (type == null)
		{
			Debug.Log(string.Format("CreateInstanceToString no class! {0}", className));
			return;
		}

		instance = (T)Activator.CreateInstance(type);
	}

	// Each condition type has a class of the same name.
	public static GameEndCondition CreateGameEndConditionClass(GameEndConditionType conditionType)
	{
		GameEndCondition condition = null;
		CreateInstanceToString(ref condition, conditionType.ToString());
		return condition;
	}
	#endregion

	#region UI
	// The child keeps its place in the grid's local space; callers reposition the grid.
	public static void AddGridChild(GameObject child, UIGrid grid)
	{
		child.transform.parent = grid.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localRotation = Quaternion.identity;
		child.transform.localScale = Vector3.one;
	}

	// Children are detached as well as destroyed, so the grid is empty at once and not only at
	// the end of the frame.
	public static void RemoveGridChild(UIGrid grid)
	{
		for (int i = grid.transform.childCount - 1; i >= 0; --i)
			UnityEngine.Object.Destroy(grid.transform.GetChild(i).gameObject);

		grid.transform.DetachChildren();
	}

	// Dragging moves the panel and shifts its clip range back by the same amount, so moving the
	// clip offset into the position scrolls back to the start.
	public static void ResetDragPanelPosition(UIPanel panel)
	{
		Vector4 clipRange = panel.clipRange;
		Vector3 pos = panel.transform.localPosition;
		pos.x += clipRange.x;
		pos.y += clipRange.y;
		clipRange.x = 0;
		clipRange.y = 0;
		panel.transform.localPosition = pos;
		panel.clipRange = clipRange;
	}

	public static UIRoot GetUiRoot()
	{
		return UnityEngine.Object.FindObjectOfType<UIRoot>();
	}

	// The screen is laid out for 600 x 1024 portrait; only a taller screen needs scaling.
	public static bool IsOverResoultion()
	{
		return (float)Screen.height / (float)Screen.width <= 1024 / 600.0f;
	}

	// How much taller than 600 x 1024 the screen is: 1 at that shape, about 1.17 at 1 : 2.
	public static float GetResolutionValue()
	{
		if (IsOverResoultion())
			return 1.0f;

		return ((float)Screen.height / (float)Screen.width) / (1024 / 600.0f);
	}

	public static void ChangeLayer(GameObject target, int layer)
	{
		target.layer = layer;
		for (int i = 0; i < target.transform.childCount; ++i)
			ChangeLayer(target.transform.GetChild(i).gameObject, layer);
	}

	// Searches the transform and everything under it; null when no object has the name.
	public static Transform GetTransformByName(Transform parent, string name)
	{
		if (parent.name == name)
			return parent;

		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform found = GetTransformByName(parent.GetChild(i), name);
			if (found != null)
				return found;
		}
		return null;
	}
	#endregion

	#region Math
	// Quadratic curve from start to end, pulled toward center.
	public static Vector3 Bezier3(Vector3 start, Vector3 center, Vector3 end, float t)
	{
		float rest = 1.0f - t;
		return rest * rest * start + 2.0f * rest * t * center + t * t * end;
	}

	public static float Linear(float from, float to, float t)
	{
		return from + (to - from) * t;
	}

	/// <summary>
	/// Counterclockwise angle from one direction to the other, 0 up to 360 degrees, measured on the
	/// ground (x, z) or, with xyPlane, on the screen (x, y). Axis directions give whole degrees.
	/// </summary>
	public static double GetDegreeBetweenTwoVectors(Vector3 from, Vector3 to, bool xyPlane)
	{
		double fromAngle = xyPlane ? Math.Atan2(from.y, from.x) : Math.Atan2(from.z, from.x);
		double toAngle = xyPlane ? Math.Atan2(to.y, to.x) : Math.Atan2(to.z, to.x);

		double degree = (toAngle - fromAngle) * 180.0 / Math.PI;
		if (degree < 0)
			degree += 360.0;
		if (degree >= 360.0)
			degree -= 360.0;
		return degree;
	}

	public static int Lower(float value)
	{
		return (int)Math.Floor(value);
	}

	public static int Upper(float value)
	{
		return (int)Math.Ceiling(value);
	}
	#endregion

	#region Text
	public static string ThousandComma(int value)
	{
		return value.ToString("#,##0", CultureInfo.InvariantCulture);
	}

	// True when the text asks for an argument index that args does not have.
	public static bool CheckStringArgument(string text, int numArgument)
	{
		for (int i = 0; i < text.Length; ++i)
		{
			if (text[i] != '{')
				continue;

			if (i + 1 < text.Length && text[i + 1] == '{')
			{
				++i;
				continue;
			}

			int end = i + 1;
			while (end < text.Length && char.IsDigit(text[end]))
				++end;

			if (end > i + 1 && int.Parse(text.Substring(i + 1, end - i - 1)) >= numArgument)
				return true;
		}
		return false;
	}

	public static void Log(string format, params object[] args)
	{
		Debug.Log(string.Format(format, args));
	}
	#endregion
}
