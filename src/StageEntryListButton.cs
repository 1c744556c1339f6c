/*
 * Button for a team member in the entry list. SetTeammateInfo stores the unit index and shows the
 * unit's level, name and portrait sprite, and a click reports that index to UIControllManager.
 */
using UnityEngine;

public class StageEntryListButton : CustomButton 
{
	int m_unitIndex;

	/// <summary>
	/// Stays -1 until SetEntryArrayIndex is called.
	/// </summary>
	int m_entryArrayIndex = -1;

	public override void ClickButtonMsg( string index )
	{
		// The unit index, not the string argument, is sent, boxed in a one-element array.
		object[] param = new object[1];
		param[0] = m_unitIndex;
		UIControllManager.Instance.ClickCustomButtonMsg( this, param );
	}

	// 팀원 버튼에서 팀원 이름, 캐릭터 이미지 설정, 키값 =  팀원 UnitSaveData 키 값
	public void SetTeammateInfo( int unitIndex )
	{
		// 팀원 인덱스 저장
		m_unitIndex = unitIndex;
		UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex( m_unitIndex );
		RefreshInfo( unitSaveData );
	}

	// 초기화
	public void Reset()
	{
		m_text.SetText(string.Empty);

		m_backgroundName = "Frame_Icon";
		m_background.spriteName = m_backgroundName;
	}

	// 정보 갱신
	public void RefreshInfo( UnitSaveData data )
	{
		UnitScript unitScript = ScriptManager.Instance.GetUnitScript(data.unitIndex);
		
		// For example, level 5 gives "lv 5 " followed by the unit's name.
		m_text.SetText(string.Format("lv {0} {1}",  data.level, unitScript._unitName ));
		
		m_backgroundName = string.Format("{0}", unitScript._unitIndexName);
		m_background.spriteName = m_backgroundName;
	}

	// 팀원 Unit saveData의 키값 리턴
	public int unitIndex
	{
		get { return m_unitIndex; }
	}

	public void SetEntryArrayIndex( int entryArrayIndex )
	{
		m_entryArrayIndex = entryArrayIndex;
	}

	public int GetEntryIndex()
	{
		return m_entryArrayIndex;
	}
}
