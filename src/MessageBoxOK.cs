using UnityEngine;

/// <summary>
/// Message box with a single OK button. It opens as soon as its text is set and is destroyed
/// after it has closed; the OK click is announced to quests as ClickMessageOKButton.
/// </summary>
public class MessageBoxOK : Prefab2D
{
	public CustomLabel m_explainLabel;

	public void SetExplain(string explain)
	{
		ShowPanel();
		m_explainLabel.SetText(explain);
	}

	public void OKButton()
	{
		ClosePanel();
		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.ClickMessageOKButton);
	}

	public override void EffectHideEnd()
	{
		base.EffectHideEnd();
		Release();
	}
}
