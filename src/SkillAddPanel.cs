/*
 * Dialog for creating a skill. OpenPanel shows it and asks SkillToolScene for a new index.
 * OKButton needs a non-empty index name that SkillToolScene does not already know, then calls
 * AddData; ClosePanel clears the fields.
 */
using UnityEngine;

public class SkillAddPanel : GuiPanel {
	
	private int m_skillIndex;
	public CustomLabel m_skillIndexLabel;
	public UIInput m_skillIndexNameInput;
	public UIInput m_skillNameInput;
	
	public void OpenPanel()
	{
		ShowPanel();
		
		m_skillIndex = SkillToolScene.Instance.GenerateSkillIndex();
		m_skillIndexLabel.SetTextArgument("SkillIndex : {0}",m_skillIndex);
	}
	
	public override void ClosePanel ()
	{
		base.ClosePanel ();
		
		m_skillIndexLabel.SetArgument(string.Empty);
		m_skillIndexNameInput.value = string.Empty;
		m_skillNameInput.value = string.Empty;
	}
	
	void OKButton()
	{
		// Only an exactly empty string is rejected here, so a name made of spaces passes this
		// check.
		if(m_skillIndexNameInput.value == string.Empty)
		{
			Debug.Log ("스킬인덱스 네임을 입력 해 주세요.");
			return;
		}
		
		if(SkillToolScene.Instance.GetSkillData(m_skillIndexNameInput.value) != null)
		{
			Debug.Log ("Skill index name already exists.");
			return;
		}
		
		SkillToolScene.Instance.AddData(m_skillIndex,m_skillIndexNameInput.value,m_skillNameInput.value);
		
		ClosePanel();
	}
}
