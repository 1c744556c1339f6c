using UnityEngine;

/// <summary>
/// Teammate button with selection look; the click carries the unit index.
/// </summary>
public class StageTeamListButton : SelectCustomButton
{
	int m_unitIndex;

	/// <summary>
	/// -1 means no entry slot given yet.
	/// </summary>
	int m_entryArrayIndex = -1;


	public override void ClickButtonMsg( string index )
	{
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

	// 정보 갱신
	public void RefreshInfo( UnitSaveData data )
	{
		UnitScript unitScript = ScriptManager.Instance.GetUnitScript(data.unitIndex);
		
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
