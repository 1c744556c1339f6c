/*
 * Marks a stage on the world map. SetStage stores the stage and its predecessor and calls
 * RefreshInfo, which reads save data to work out the cleared flag, the difficulty stars and the
 * next stage. Start then uses those results to show, style and turn the arrow toward the next
 * stage, so SetStage has to run before Start.
 */
using UnityEngine;

public class Stage : FFMonoBehaviour 
{
	bool m_clearStage;

	StageScript m_stageScript;
	StageScript m_prevStageScript;

	public UILabel m_name;

	public CustomButton m_stageButton;

	private Stage m_nextStage;
	public StageArrow m_arrow;
	public UISprite[] m_difficultStar = new UISprite[5];

	public void Start()
	{
		if( m_nextStage != null && m_clearStage == true )
		{
			if( m_nextStage.IsClearStagr() == true )
				m_arrow.SetClear();
			else
				m_arrow.SetChallange();

			m_arrow.gameObject.SetActive( true );

			// The angle is taken from the +X axis to the direction of the next stage and applied
			// as a Z rotation in degrees.
			Vector3 p1 = new Vector3( 1.0f, 0.0f, 0.0f );
			Vector3 p2 = m_nextStage.transform.localPosition - transform.localPosition;
			p2.Normalize();

			double rad = Util.GetDegreeBetweenTwoVectors( p1, p2, true );

			m_arrow.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, (float)rad );
		}
		else
		{
			m_arrow.gameObject.SetActive( false );
		}
	}

	public void SetStage( StageScript prevStage, StageScript info )
	{
		m_prevStageScript = prevStage;
		m_stageScript = info;

		m_name.text = m_stageScript._stageName;

		RefreshInfo();
	}

	public void StageEnter()
	{
		// When the clear reward for the current difficulty has already been received, the
		// difficulty picker opens first, and it opens the info panel itself.
		if( UserInfo.Instance.stageData.IsRecieveClearReward( m_stageScript._stageIndex, ChanceManager.Instance.m_difficult ) == true )
		{
			TownScene.Instance.m_stageDifficultPanel.OpenPanel(m_stageScript);
		}
		else
		{
			TownScene.Instance.m_stageInfoPanel.OpenPanel( m_stageScript );
		}
	}

	public void RefreshInfo()
	{
		// A stage counts as cleared only when both it and the previous stage are complete, so
		// m_prevStageScript must be set before this runs.
		if( UserInfo.Instance.stageData.IsCompleteStage( m_prevStageScript._stageIndex ) == true && 
		    UserInfo.Instance.stageData.IsCompleteStage( m_stageScript._stageIndex ) == true )
		{
			m_clearStage = true;

			// Star i is lit when the clear reward for difficulty i has been received, e.g. star 2
			// for difficulty value 2.
			for( int i = 0; i < m_difficultStar.Length; ++i )
			{
				if( UserInfo.Instance.stageData.IsRecieveClearReward( m_stageScript._stageIndex, (StageDifficult)i ) == true )
				{
					m_difficultStar[i].gameObject.SetActive(true);
				}
				else
				{
					m_difficultStar[i].gameObject.SetActive(false);
				}
			}
		}

		m_nextStage = StageManager.Instance.GetNextStage( m_stageScript._nextStageIndex );
	}

	public StageScript GetDungeonInfo()
	{
		return m_stageScript;
	}

	public bool IsClearStagr()
	{
		return m_clearStage;
	}
}
