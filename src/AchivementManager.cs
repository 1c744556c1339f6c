/*
 * Singleton that owns one AchiveBase for each achievement that still has unclaimed tiers, sends
 * game events to each of them, and shows the new marker while any of them is satisfied. The panel
 * reads the list, the explanations and the reward claims through it, and claiming the last tier of
 * an achievement removes it from the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchivementManager : FFMonoBehaviour
{
	static AchivementManager instance;
	public static AchivementManager Instance { get { return instance; } }

	List< AchiveBase > m_achiveList = new List< AchiveBase >();

	public UISprite m_newButton;

	bool m_showNew = false;

	public override void Awake()
	{
		base.Awake();

		instance = this;

		for( AchiveIndex i = AchiveIndex.TutorialClear; i < AchiveIndex.Max; ++i )
		{
			int clearIndex = UserInfo.Instance.achivementData.LoadCompleteAchivement( i ) + 1;
			AchiveScript index = ScriptManager.Instance.GetAchiveScript( i );

			// When the next tier index is past the tier list, the achievement is fully claimed and
			// gets no tracker.
			if( clearIndex >= index._listAchive.Count )
				continue;

			AchiveBase achive = null;
			// The type is chosen by name; e.g. AchiveIndex.TutorialClear gives
			// "AchiveTutorialClear", so each enum value needs a matching subclass.
			Util.CreateInstanceToString<AchiveBase>( ref achive, string.Format( "Achive{0}", i.ToString() ) );
			achive.Init( i );
			m_achiveList.Add( achive );
		}
	}

	public void Update()
	{
		if( m_showNew == true )
			return;

		for( int i = 0; i < m_achiveList.Count; ++i )
		{
			if( m_achiveList[ i ].IsSatisfyCondition() == false )
				continue;

			m_newButton.gameObject.SetActive( true );
			m_showNew = false;
		}
	}

	public override void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{
		for( int i = 0; i < m_achiveList.Count; ++i )
		{
			m_achiveList[ i ].OccurEventActionMessage( msg, paramList );
		}
	}

	public void Refresh()
	{
		m_newButton.gameObject.SetActive( false );
		m_showNew = false;
	}

	public List< AchiveBase > GetAchivementList()
	{
		return m_achiveList;
	}

	public string GetExplain( AchiveIndex index )
	{
		for( int i = 0; i < m_achiveList.Count; ++i )
		{
			if( m_achiveList[ i ].achiveScript._achiveIndex != index )
				continue;

			return m_achiveList[ i ].GetExplain();
		}

		return string.Empty;
	}

	public void RecieveReward( AchiveIndex index )
	{
		for( int i = 0; i < m_achiveList.Count; ++i )
		{
			if( m_achiveList[ i ].achiveScript._achiveIndex != index )
				continue;

			bool complete = m_achiveList[ i ].RecieveReward();
			if( complete == true )
			{
				// Removing inside the loop is safe only because of the break right after it.
				m_achiveList.RemoveAt( i );
			}
			break;
		}
	}
}
