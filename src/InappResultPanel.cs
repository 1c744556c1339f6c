/*
 * A dialog showing a title and message, both looked up by key through ScriptManager text even when
 * hiding it with null keys; InappResultOK hides it and the OK button can be toggled separately.
 */
using UnityEngine;

public class InappResultPanel : FFMonoBehaviour
{
	public CustomLabel m_title;
	public CustomLabel m_text;
	public CustomButton m_okButton;

	public override void UpdateOneSecond()
	{
		
	}

	public void SetActive(bool active, string title = null, string text = null)
	{
		gameObject.SetActive(active);
		m_title.SetText(ScriptManager.Instance.GetText(title));
		m_text.SetText(ScriptManager.Instance.GetText(text));
	}
	
	public void SetEnableButton(bool enable)
	{
		m_okButton.SetEnable(enable);
	}
	
	public void InappResultOK()
	{
		gameObject.SetActive(false);
	}
}
