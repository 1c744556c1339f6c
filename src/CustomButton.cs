using UnityEngine;

/// <summary>
/// Button known to UIControllManager by m_buttonIndex (and the slot key it was given), so quests
/// and the auto test can find, highlight and press it. Clicks pass through UIControllManager,
/// which may block them, before Send calls the handler.
/// </summary>
public class CustomButton : FFMonoBehaviour
{
	public string m_buttonIndex = string.Empty;
	public int m_sameButtonArrayIndex = -1;

	public UISprite m_background;
	public CustomLabel m_text;

	// 클릭 때 부를 함수 이름. 비어 있으면 버튼 인덱스를 함수 이름으로 쓴다.
	public string m_functionName = string.Empty;

	public string m_disableSpriteName = "ButtonNormalGray";

	// 배경의 원래 스프라이트. SetEnable(true)가 되돌린다.
	protected string m_backgroundName;

	bool m_enable = true;
	bool m_addUIManager;

	public bool questActive { get; set; }

	public override void Awake()
	{
		base.Awake();

		// A button whose index was never set (scenes built without editor data) is registered
		// under its object name.
		if (m_buttonIndex == string.Empty)
		{
			m_buttonIndex = name;
		}

		m_backgroundName = m_background.spriteName;

		if (UIControllManager.Instance)
		{
			m_addUIManager = true;
			m_sameButtonArrayIndex = UIControllManager.Instance.AddButton(this);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		if (UIControllManager.Instance && m_addUIManager)
		{
			UIControllManager.Instance.RemoveCustomButton(this);
		}
	}

	void OnClick()
	{
		if (!m_enable)
		{
			return;
		}

		ClickButtonMsg(m_buttonIndex);
	}

	public virtual void ClickButtonMsg(string index)
	{
		UIControllManager.Instance.ClickCustomButtonMsg(this);
	}

	/// <summary>
	/// Calls the handler: the function goes up from the button through its parents, where the
	/// panel or list entry holding the handler sits. False when there is no function to call.
	/// </summary>
	public virtual bool Send()
	{
		string functionName = (m_functionName != string.Empty) ? m_functionName : m_buttonIndex;
		if (functionName == string.Empty)
		{
			return false;
		}

		SendMessageUpwards(functionName, null, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	public void SetEnable(bool enable)
	{
		m_enable = enable;
		m_background.spriteName = enable ? m_backgroundName : m_disableSpriteName;
	}

	public string GetText()
	{
		return m_text.GetText();
	}
}
