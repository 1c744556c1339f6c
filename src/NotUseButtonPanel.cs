using UnityEngine;

/// <summary>
/// Battle notice about the auto battle button: why it cannot be used, or that auto battle is
/// reserved on or off. A tap closes it.
/// </summary>
public class NotUseButtonPanel : GuiPanel
{
	public CustomLabel m_explainLabel;

	public void RequirePerfect()
	{
		OpenPanel("RequirePerfect");
	}

	public void ReservedAutoOn()
	{
		OpenPanel("ReservedAutoOn");
	}

	public void ReservedAutoOff()
	{
		OpenPanel("ReservedAutoOff");
	}

	void OpenPanel(string textIndex)
	{
		ShowPanel();
		m_explainLabel.SetTextIndex(textIndex);
	}

	void OnClick()
	{
		ClosePanel();
	}
}
