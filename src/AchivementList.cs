/*
 * One row in the achievement grid. SetAchivement stores the click callback, the achievement index
 * and the satisfied state, shows the completion mark for satisfied rows and sets the localized
 * name, and clicks go to the stored callback.
 */
using UnityEngine;

public class AchivementList : MonoBehaviour
{
	DelegateClickAchivementList m_clickList = null;

	public bool m_satisfy = false;
	public AchiveIndex m_achiveIndex = AchiveIndex.TutorialClear;

	public SelectCustomButton m_selectButton;
	public CustomLabel m_achivementNameLabel;
	public UISprite m_completeSprite;

	public void SetAchivement( DelegateClickAchivementList clickQuestList, AchiveIndex achiveIndex, bool satisfy )
	{
		m_clickList = clickQuestList;
		m_achiveIndex = achiveIndex;
		m_satisfy = satisfy;

		m_completeSprite.gameObject.SetActive( satisfy );

		AchiveScript achiveScript = ScriptManager.Instance.GetAchiveScript( achiveIndex );
		m_achivementNameLabel.SetText( ScriptManager.Instance.GetText( string.Format( "{0}", achiveScript._achiveIndex ), false ) );
	}

	public void QuestListClick()
	{
		// SetAchivement must run first, because the callback is null until then.
		m_clickList( this );
	}

	public bool buttonEnable
	{
		set
		{
			m_selectButton.SetEnable( false );
		}
	}

	public void ShowSelect( bool select )
	{
		m_selectButton.ShowSelect( select );
	}
}
