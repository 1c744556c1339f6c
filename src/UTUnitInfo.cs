/*
 * Unit data editor panel that binds one UnitScript to toggles and popup lists. Start fills the
 * enum popups with every value name before Max, ShowData copies a unit into the controls as text,
 * and SetData parses the controls back into the unit. SaveData gets the current unit from UTScene
 * and writes the control values into it, and Reset puts the controls back to default text.
 */
using UnityEngine;

public class UTUnitInfo : FFMonoBehaviour
{
	public UISprite		m_unitIconSprite;

	public CustomLabel	m_unitIndexLabel;
	public CustomLabel	m_unitIndexNameLabel;
	public CustomLabel 	m_unitNameLabel;

	public UIToggle		m_enableCombinationToggle;
	public UIToggle		m_soulStoneToggle;

	public UIPopupList	m_startGradeList;
	public UIPopupList	m_maxGradeList;
	public UIPopupList	m_potentialGradeList;
	public UIPopupList	m_unitTypeList;
	public UIPopupList 	m_levelList;
	public UIPopupList	m_leftWeaponList;
	public UIPopupList	m_rightWeaponList;
	public UIPopupList	m_genderList;
	public UIPopupList	m_category1List;
	public UIPopupList	m_aiTypeList;
	public UIToggle[]	m_imageToggleList = new UIToggle[6];

	void Start()
	{
		//몹타입.
		m_unitTypeList.items.Clear();
		// Each popup item is the enum name, the same text that ShowData writes and SetData parses,
		// so values round-trip by name.
		for( UnitType i = UnitType.Defender; i < UnitType.Max; ++i )
		{
			m_unitTypeList.items.Add( string.Format( "{0}", i ) );
		}

		//주무기.
		m_leftWeaponList.items.Clear();
		for( UnitWeapon i = UnitWeapon.None; i < UnitWeapon.Max; ++i )
		{
			m_leftWeaponList.items.Add( string.Format( "{0}", i ) );
		}

		//부무기.
		m_rightWeaponList.items.Clear();
		for( UnitWeapon i = UnitWeapon.None; i < UnitWeapon.Max; ++i )
		{
			m_rightWeaponList.items.Add( string.Format( "{0}", i ) );
		}

		//성별.
		m_genderList.items.Clear();
		for( Gender i = Gender.None; i < Gender.Max; ++i )
		{
			m_genderList.items.Add( string.Format( "{0}", i ) );
		}

		//분류1.
		m_category1List.items.Clear();
		for( UnitCategory1 i = UnitCategory1.None; i < UnitCategory1.Max; ++i )
		{
			m_category1List.items.Add( string.Format( "{0}", i ) );
		}

		//ai타입.
		m_aiTypeList.items.Clear();
		for( AiType i = AiType.None; i < AiType.Max; ++i )
		{
			m_aiTypeList.items.Add( string.Format( "{0}", i ) );
		}
	}
	
	public void SetData( ref UnitScript currData )
	{
		currData._combination	= m_enableCombinationToggle.value;
		currData._soulStone		= m_soulStoneToggle.value;
		// int.Parse throws if a grade or level popup holds non-numeric text.
		currData._startGrade		= int.Parse( m_startGradeList.value );
		currData._maxGrade		= int.Parse( m_maxGradeList.value );
		currData._potentialGrade = int.Parse( m_potentialGradeList.value );
		// Enum.Parse needs the popup text to be a name or number of the enum; otherwise it throws
		// ArgumentException.
		currData._unitType		= (UnitType)System.Enum.Parse( typeof( UnitType ), m_unitTypeList.value );
		currData._startLevel = int.Parse( m_levelList.value );
		currData._left			= (UnitWeapon)System.Enum.Parse( typeof( UnitWeapon ), m_leftWeaponList.value );
		currData._right		= (UnitWeapon)System.Enum.Parse( typeof( UnitWeapon ), m_rightWeaponList.value );
		currData._gender		= (Gender)System.Enum.Parse( typeof( Gender ), m_genderList.value );
		currData._category1= (UnitCategory1)System.Enum.Parse( typeof( UnitCategory1 ), m_category1List.value );
		currData._aiType		= (AiType)System.Enum.Parse( typeof( AiType ), m_aiTypeList.value );

		// _haveImage must have at least as many entries as the toggle array, which has six by
		// default.
		for( int i = 0; i < m_imageToggleList.Length; ++i )
			currData._haveImage[i] = m_imageToggleList[i].value;
	}
	
	public void ShowData( ref UnitScript data )
	{
		// The icon sprite name is the index name with "_1" added; e.g. an index name X gives X_1.
		m_unitIconSprite.spriteName = string.Format( "{0}_1", data._unitIndexName );
		m_unitIndexLabel.SetTextArgument( "유닛인덱스 : {0}", data._unitIndex );
		m_unitIndexNameLabel.SetTextArgument( "유닛인덱스네임 : {0}", data._unitIndexName );
		m_unitNameLabel.SetTextArgument( "유닛네임 : {0}", data._unitName );
		m_enableCombinationToggle.value = data._combination;
		m_soulStoneToggle.value = data._soulStone;
		m_startGradeList.value = string.Format( "{0}", data._startGrade );
		m_maxGradeList.value = string.Format( "{0}", data._maxGrade );
		m_potentialGradeList.value = string.Format( "{0}", data._potentialGrade );
		m_unitTypeList.value = string.Format( "{0}", data._unitType );
		// ToString gives the same text as the Format calls around it, so the level popup matches
		// its items.
		m_levelList.value = data._startLevel.ToString();
		m_leftWeaponList.value = string.Format( "{0}", data._left );
		m_rightWeaponList.value = string.Format( "{0}", data._right );
		m_genderList.value = string.Format( "{0}", data._gender );
		m_category1List.value = string.Format( "{0}", data._category1 );
		m_aiTypeList.value = string.Format( "{0}", data._aiType );
		
		for( int i = 0; i < m_imageToggleList.Length; ++i )
			m_imageToggleList[i].value = data._haveImage[i];
	}

	public void Reset()
	{
		// The labels keep their prefixes with the values removed.
		m_unitIndexLabel.SetTextArgument( "유닛인덱스 :" );
		m_unitIndexNameLabel.SetTextArgument( "유닛인덱스네임 :" );
		m_unitNameLabel.SetTextArgument( "유닛네임 :" );
		
		// The defaults are written as popup text, so a later SetData reads them as grade 1, level
		// 1 and the enum name None.
		m_startGradeList.value = "1";
		m_maxGradeList.value = "1";
		m_potentialGradeList.value = "1";
		m_enableCombinationToggle.value = false;
		m_unitTypeList.value = "None";
		m_levelList.value = "1";
		m_leftWeaponList.value = "None";
		m_rightWeaponList.value = "None";
		m_genderList.value = "None";
		m_category1List.value = "None";
		m_aiTypeList.value = "None";
		
		for( int i = 0; i < m_imageToggleList.Length; ++i )
			m_imageToggleList[i].value = false;
	}

	public void SaveData()
	{
		UnitScript currData = UTScene.Instance.GetCurrUnitData();
		// With no unit selected, nothing is written.
		if( currData == null )
			return;

		// SetData overwrites every bound field, including those the user did not change.
		SetData( ref currData );
	}
}
