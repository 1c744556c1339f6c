/*
 * Dialog for creating a stage entry. OpenPanel shows it and reserves an index from StageToolScene.
 * OKButton needs a non-empty name that is not already in use before it calls AddData and closes.
 */
using UnityEngine;

public class StageToolAddPanel : GuiPanel {
	
	private int m_index;
	public CustomLabel m_indexLabel;
	public UIInput m_indexNameInput;
	
	public void OpenPanel()
	{
		ShowPanel();
		
		m_index = StageToolScene.Instance.GenerateIndex();
		m_indexLabel.SetTextArgument("StageIndex : {0}",m_index);
	}
	
	public override void ClosePanel ()
	{
		base.ClosePanel ();
		
		m_indexLabel.SetArgument(string.Empty);
		m_indexNameInput.value = string.Empty;
	}
	
	void OKButton()
	{
		// Only an exactly empty string is rejected here; a name made of spaces passes.
		if(m_indexNameInput.value == string.Empty)
		{
			Debug.Log ("스테이지인덱스 네임을 입력 해 주세요.");
			return;
		}
		
		if(StageToolScene.Instance.GetToolData(m_indexNameInput.value) != null)
		{
			Debug.Log ("Stage index name already exists.");
			return;
		}
		
		StageToolScene.Instance.AddData(m_index,m_indexNameInput.value);
		
		ClosePanel();
	}
}
