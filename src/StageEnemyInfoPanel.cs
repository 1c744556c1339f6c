/*
 * Shows the enemy info panel; OpenPanel switches on the current ChanceManager difficulty, and a
 * click on the panel closes it.
 */
using UnityEngine;

public class StageEnemyInfoPanel : GuiPanel 
{
	public void OpenPanel( int stageIndex )
	{
		ShowPanel();
		
		switch ( ChanceManager.Instance.m_difficult )
		{
			case StageDifficult.Normal :
			break;
			
			case StageDifficult.Hard :
			break;
			
			case StageDifficult.Hell :
			break;
			
			case StageDifficult.Impossible :
			break;
			
			case StageDifficult.OhMyGod :
			break;
		}
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
	}
	
	void OnClick()
  	{
    	ClosePanel();
  	}
}
