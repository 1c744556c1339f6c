using UnityEngine;

/// <summary>
/// Chat window of ChatAction: speaker, line, portrait, back image and screen fades. A tap on the
/// window ends the line (EndTalkDialog), the skip button ends the talk (ChatSkip).
/// </summary>
public class TalkDialog : GuiPanel
{
	static TalkDialog instance;
	public static TalkDialog Instance
	{
		get { return instance; }
	}

	public CustomLabel m_nameLabel;
	public CustomLabel m_chatLabel;
	public CustomLabel m_explainLabel;
	public UITexture m_image;
	public UITexture m_backImage;
	public EffectSprite m_effectSprite;

	public override void Awake()
	{
		base.Awake();
		instance = this;
	}

	public void OpenPanel()
	{
		ShowPanel();

		m_backImage.gameObject.SetActive(false);
		m_effectSprite.Reset();
	}

	public void SetDialogInfo(DialogInfo info)
	{
		m_nameLabel.SetText(info.m_name);
		m_explainLabel.SetText(info.m_explain);
		m_image.mainTexture = Resources.Load("Textures/Chat/" + info.m_imageName, typeof(Texture)) as Texture;

		QuestChatScript chat = info._chatScript;
		string text = chat._korea;
		// 번역이 비어 있으면 한국어 대사를 쓴다.
		switch (ScriptManager.Instance.languageIndex)
		{
		case LanguageIndex.English:
			if (chat._english != string.Empty)
				text = chat._english;
			break;
		case LanguageIndex.Japanese:
			if (chat._japanese != string.Empty)
				text = chat._japanese;
			break;
		case LanguageIndex.Chinese_ch:
			if (chat._chinese_ch != string.Empty)
				text = chat._chinese_ch;
			break;
		case LanguageIndex.Chinese_th:
			if (chat._chinese_th != string.Empty)
				text = chat._chinese_th;
			break;
		}
		m_chatLabel.SetText(text);
	}

	public void SetEffect(float time, bool whiteIn, bool whiteOut, bool blackIn, bool blackOut)
	{
		m_effectSprite.SetEffect(time, whiteIn, whiteOut, blackIn, blackOut);
	}

	public void SetBackImaage(string imageName)
	{
		m_backImage.gameObject.SetActive(true);
		m_backImage.mainTexture = Resources.Load("Textures/Chat/" + imageName, typeof(Texture)) as Texture;
	}

	/// <summary>
	/// Taps while the window scales in or out are ignored, so one tap never ends two lines or
	/// reaches the next action.
	/// </summary>
	void OnClick()
	{
		if (IsCompleteAppearEffect() == false)
			return;

		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.EndTalkDialog);
	}

	public void ChatSkip()
	{
		if (IsCompleteAppearEffect() == false)
			return;

		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.ChatSkip);
	}
}
