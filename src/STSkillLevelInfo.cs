/*
 * Editor form for one SkillLevelData entry. Start fills each popup with the names of an enum, so a
 * selected string can later be turned back by Enum.Parse. ShowData writes the data's fields into
 * the widgets as text, and SetData parses the widgets back into the caller's variable through ref.
 * Reset puts default text into every widget. The two directions round-trip because ShowData
 * formats enums as their names and numbers in the current culture, which is what the parsers
 * expect.
 */
using UnityEngine;
using System;

public class STSkillLevelInfo : FFMonoBehaviour {
	
	public UIInput m_coolTimeInput;
	public UIInput m_useManaInput;
	public UIInput m_PAInput;
	public UIInput m_MAInput;
	public UIToggle m_attackerStatusToggle;
	public UIPopupList m_applyStatusList;
	public UIInput m_applyStatusValueInput;
	public UIInput m_connectionTurnInput;
    
	public UIToggle m_useEssenceToggle;
	public UIPopupList m_useEssenceIndexList;
	public UIInput m_skillValue1Input;
	public UIInput m_skillValue2Input;
	public UIInput m_skillValue3Input;
	public UIInput m_skillValue4Input;
	public UIInput m_rangeXInput;
	public UIInput m_rangeZInput;
	public UIPopupList m_rangeSizeTypeLIst;
	public UIInput m_sizeXInput;
	public UIInput m_sizeZInput;
	public UIPopupList m_sizeSizeTypeLIst;
	public UIInput m_cameraZoomInput;
	public UIInput m_cameraShakingPowerInput;
	public UIInput m_cameraShakingTimeInput;
	public UIPopupList m_activeSkillMessageList;
	
	void Start () {
		m_applyStatusList.items.Clear();
		// Incrementing an enum steps its underlying integer, so the loop adds every value from
		// None up to, but not including, Max; string.Format yields each member's name.
		for(StatusIndex index = StatusIndex.None ; index < StatusIndex.Max ; ++index)
		{
			m_applyStatusList.items.Add(string.Format("{0}",index));
		}
		
		m_rangeSizeTypeLIst.items.Clear();
		// Both tile-size lists start at Rhomboidal and hold the same names; Reset selects
		// "Rhomboidal" in each, so that name must exist in TileSizeIndex.
		for(TileSizeIndex index = TileSizeIndex.Rhomboidal ; index < TileSizeIndex.Max ; ++index)
		{
			m_rangeSizeTypeLIst.items.Add(string.Format("{0}",index));
		}
		
		m_sizeSizeTypeLIst.items.Clear();
		for(TileSizeIndex index = TileSizeIndex.Rhomboidal ; index < TileSizeIndex.Max ; ++index)
		{
			m_sizeSizeTypeLIst.items.Add(string.Format("{0}",index));
		}
		
		
		m_activeSkillMessageList.items.Clear();
		for(ActionEventMessage index = ActionEventMessage.None ; index < ActionEventMessage.Max ; ++index)
		{
			m_activeSkillMessageList.items.Add(string.Format("{0}",index));
		}
		
		m_useEssenceIndexList.items.Clear();
		for(UseEssenceIndex index = UseEssenceIndex.None ; index < UseEssenceIndex.Max ; ++index)
		{
			m_useEssenceIndexList.items.Add(string.Format("{0}",index));
		}
	}
	
	/// <summary>
	/// Guarded fields keep their current value in currData when their input is null or empty; for
	/// example an empty cool-time box leaves _coolTime unchanged, while "12" sets it to 12. Text
	/// that is present but not a number (such as "1.5" in an int field) makes Parse throw a
	/// FormatException, and fields handled before the throw are already written.
	/// </summary>
	public void SetData(ref SkillLevelData currData)
	{
		if(m_coolTimeInput.value != null && m_coolTimeInput.value != string.Empty)
		{
			currData._coolTime = int.Parse(m_coolTimeInput.value);
		}
		
		if(m_useManaInput.value != null && m_useManaInput.value != string.Empty)
		{
			currData._useMana = int.Parse(m_useManaInput.value);
		}
		
		if(m_PAInput.value != null && m_PAInput.value != string.Empty)
		{
			currData._pAtkPercent = int.Parse(m_PAInput.value);
		}
		
		if(m_MAInput.value != null && m_MAInput.value != string.Empty)
		{
			currData._mAtkPercent = int.Parse(m_MAInput.value);
		}
		
		// These four values are read without the empty check, so an empty status value or
		// connection-turn text, or an empty popup selection, makes the parse throw; ShowData and
		// Reset always leave them filled.
		currData._attackerStatus = m_attackerStatusToggle.value;
		currData._applyStatus = (StatusIndex)Enum.Parse(typeof(StatusIndex),m_applyStatusList.value);
		currData._applyStatusValue = float.Parse(m_applyStatusValueInput.value);
		currData._connectionTurn = int.Parse(m_connectionTurnInput.value);
		
		currData._useEssence = m_useEssenceToggle.value;
		// Enum.Parse needs the exact member name, which holds because the list items were built
		// from the enum names in Start.
		currData._useEssenceIndex = (UseEssenceIndex)Enum.Parse(typeof(UseEssenceIndex),m_useEssenceIndexList.value);
		if(m_skillValue1Input.value != null && m_skillValue1Input.value != string.Empty)
		{
			currData._skillValue1 = float.Parse(m_skillValue1Input.value);
		}
		
		if(m_skillValue2Input.value != null && m_skillValue2Input.value != string.Empty)
		{
			currData._skillValue2 = float.Parse(m_skillValue2Input.value);
		}
		
		if(m_skillValue3Input.value != null && m_skillValue3Input.value != string.Empty)
		{
			currData._skillValue3 = float.Parse(m_skillValue3Input.value);
		}
		
		if(m_skillValue4Input.value != null && m_skillValue4Input.value != string.Empty)
		{
			currData._skillValue4 = float.Parse(m_skillValue4Input.value);
		}
		
		if(m_rangeXInput.value != null && m_rangeXInput.value != string.Empty)
		{
			currData._rangeSize.x = int.Parse(m_rangeXInput.value);
		}
		
		if(m_rangeZInput.value != null && m_rangeZInput.value != string.Empty)
		{
			currData._rangeSize.z = int.Parse(m_rangeZInput.value);
		}
		
		// An empty selection keeps the previous sizeIndex instead of throwing, unlike the
		// apply-status and essence lists above.
		if(m_rangeSizeTypeLIst.value != null && m_rangeSizeTypeLIst.value != string.Empty)
		{
			currData._rangeSize.sizeIndex = (TileSizeIndex)Enum.Parse(typeof(TileSizeIndex),m_rangeSizeTypeLIst.value);
		}
		
		if(m_sizeXInput.value != null && m_sizeXInput.value != string.Empty)
		{
			currData._radiusSize.x = int.Parse(m_sizeXInput.value);
		}
		
		if(m_sizeZInput.value != null && m_sizeZInput.value != string.Empty)
		{
			currData._radiusSize.z = int.Parse(m_sizeZInput.value);
		}
		
		if(m_sizeSizeTypeLIst.value != null && m_sizeSizeTypeLIst.value != string.Empty)
		{
			currData._radiusSize.sizeIndex = (TileSizeIndex)Enum.Parse(typeof(TileSizeIndex),m_sizeSizeTypeLIst.value);
		}
		
		if(m_cameraZoomInput.value != null && m_cameraZoomInput.value != string.Empty)
		{
			currData._cameraZoom = int.Parse(m_cameraZoomInput.value);
		}
		
		if(m_cameraShakingPowerInput.value != null && m_cameraShakingPowerInput.value != string.Empty)
		{
			currData._cameraShakingPower = int.Parse(m_cameraShakingPowerInput.value);
		}
		
		if(m_cameraShakingTimeInput.value != null && m_cameraShakingTimeInput.value != string.Empty)
		{
			currData._cameraShakingTime = int.Parse(m_cameraShakingTimeInput.value);
		}
		
		// Read unguarded like the apply-status list, so an empty selection throws here as the last
		// step, after all other fields have already been written.
		currData._activeSkillMessage = (ActionEventMessage)Enum.Parse(typeof(ActionEventMessage),m_activeSkillMessageList.value);
	}
	
	/// <summary>
	/// The ref parameter is only read here. Each enum is written as its name, so the popup
	/// selection matches an item added in Start and SetData can parse it back.
	/// </summary>
	public void ShowData(ref SkillLevelData currData)
	{
		m_coolTimeInput.value = string.Format("{0}",currData._coolTime);
		m_useManaInput.value = string.Format("{0}",currData._useMana);
		m_PAInput.value = string.Format("{0}",currData._pAtkPercent);
		m_MAInput.value = string.Format("{0}",currData._mAtkPercent);
		m_attackerStatusToggle.value = currData._attackerStatus;
		m_applyStatusList.value = currData._applyStatus.ToString();
		// float.ToString and float.Parse both use the current culture, so for example 0.5 shows as
		// "0.5" and reads back as 0.5.
		m_applyStatusValueInput.value = currData._applyStatusValue.ToString();
		m_connectionTurnInput.value = currData._connectionTurn.ToString();
		
		m_useEssenceToggle.value = currData._useEssence;
		m_useEssenceIndexList.value = currData._useEssenceIndex.ToString();
		m_skillValue1Input.value = string.Format("{0}",currData._skillValue1);
		m_skillValue2Input.value = string.Format("{0}",currData._skillValue2);
		m_skillValue3Input.value = string.Format("{0}",currData._skillValue3);
		m_skillValue4Input.value = string.Format("{0}",currData._skillValue4);
		m_rangeXInput.value = string.Format("{0}",currData._rangeSize.x);
		m_rangeZInput.value = string.Format("{0}",currData._rangeSize.z);
		m_rangeSizeTypeLIst.value = string.Format ("{0}",currData._rangeSize.sizeIndex);
		m_sizeXInput.value = string.Format("{0}",currData._radiusSize.x);
		m_sizeZInput.value = string.Format("{0}",currData._radiusSize.z);
		m_sizeSizeTypeLIst.value = string.Format ("{0}",currData._radiusSize.sizeIndex);
		m_cameraZoomInput.value = string.Format("{0}",currData._cameraZoom);
		m_cameraShakingPowerInput.value = string.Format("{0}",currData._cameraShakingPower);
		m_cameraShakingTimeInput.value = string.Format("{0}",currData._cameraShakingTime);
		m_activeSkillMessageList.value = string.Format ("{0}",currData._activeSkillMessage);
	}
	
	/// <summary>
	/// Writes zero or the first entry to every input, the connection-turn input included.
	/// </summary>
	public void Reset()
	{
		m_coolTimeInput.value = "0";
		m_useManaInput.value = "0";
		m_skillValue1Input.value = "0";
		m_PAInput.value = "0";
		m_MAInput.value = "0";
		m_attackerStatusToggle.value = false;
		// "None" must match a member name, because SetData parses this list with Enum.Parse.
		m_applyStatusList.value = "None";
		m_applyStatusValueInput.value = "0";
		m_connectionTurnInput.value = "0";
		
		m_useEssenceToggle.value = false;
		m_useEssenceIndexList.value = "None";
		m_skillValue1Input.value = "0";
		m_skillValue2Input.value = "0";
		m_skillValue3Input.value = "0";
		m_skillValue4Input.value = "0";
		m_rangeXInput.value = "0";
		m_rangeZInput.value = "0";
		m_rangeSizeTypeLIst.value = "Rhomboidal";
		m_sizeXInput.value = "0";
		m_sizeZInput.value = "0";
		m_sizeSizeTypeLIst.value = "Rhomboidal";
		m_cameraZoomInput.value = "0";
		m_cameraShakingPowerInput.value = "0";
		m_cameraShakingTimeInput.value = "0";
		m_activeSkillMessageList.value = "None";
	}
}
