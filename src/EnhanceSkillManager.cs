/*
 * Keeps one precomputed stat bonus per unit index, built from that unit's enhance-skill list
 * through Util.GetBonusEnhance. UnitStatusData is a flat float array indexed by StatusIndex, with
 * helpers to read, add, reset, copy and sum per-stat values.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnhanceSkillManager 
{	
	Dictionary<int, UnitStatusData> m_personalEnhance = new Dictionary<int, UnitStatusData>();
	
	public void AddEnhanceSkill(UnitSaveData data)
	{		
		UnitStatusData unitStatusData = new UnitStatusData();
		Util.GetBonusEnhance(data.enhanceSkillList._enhanceList, ref unitStatusData);
		
		// Dictionary.Add throws if the same unitIndex is added twice.
		m_personalEnhance.Add(data.unitIndex, unitStatusData);
	}
		
	/// <summary>
	/// Returns null for unknown units, otherwise the stored instance itself, so changes made by
	/// callers persist.
	/// </summary>
	public UnitStatusData GetEnhanceSkillBuff(int unitIndex)
	{
		if(m_personalEnhance.ContainsKey(unitIndex) == false)
			return null;
						
		return m_personalEnhance[unitIndex];
	}
}

public class UnitStatusData
{
	/// <summary>
	/// The array has one slot per StatusIndex below Max, indexed by casting the enum.
	/// </summary>
	public float[] _value = new float[(int)StatusIndex.Max];
	
	public float GetStatValue(StatusIndex statIndex)
	{
		return _value[(int)statIndex];
	}
	
	public void AddStatValue(StatusIndex statIndex, float value)
	{
		_value[(int)statIndex] += value;
	}
	
	public void SetStatValue(StatusIndex statIndex, float value)
	{
		_value[(int)statIndex] = value;
	}

	public void Reset()
	{		
		// Walks the indexes from None up to Max - 1.
		for(StatusIndex statIndex = StatusIndex.None; statIndex < StatusIndex.Max; ++statIndex)
			_value[(int)statIndex] = 0;	
	}
	
	public void CopyData(UnitStatusData data)
	{
		for(StatusIndex statIndex = StatusIndex.None; statIndex < StatusIndex.Max; ++statIndex)
			_value[(int)statIndex] = data._value[(int)statIndex];
	}
	
	/// <summary>
	/// Builds a new instance holding the per-stat sums, leaving both operands unchanged.
	/// </summary>
	public static UnitStatusData operator +(UnitStatusData c1, UnitStatusData c2) 
	{				
		UnitStatusData resultData = new UnitStatusData();
		
		for(StatusIndex statIndex = StatusIndex.None; statIndex < StatusIndex.Max; ++statIndex)
			resultData._value[(int)statIndex] = c1._value[(int)statIndex] + c2._value[(int)statIndex];
		
		return resultData;
    }
}

[System.Serializable]
public class EnhanceSkillList
{
	public int _currNum = 0;
	public int _enhanceNum = 0;
	
	/// <summary>
	/// Serialized with ten fixed slots.
	/// </summary>
	public EnhanceSkill[] _enhanceList = new EnhanceSkill[10];
}

[System.Serializable]
public class EnhanceSkill
{
	public StatusIndex _index;
	public int _enhanceNum;
	public float _value;
}
