/// <summary>
/// One line of a quest talk: the chat row, the speaker's name and image, and the Explain attribute.
/// </summary>
public class DialogInfo
{
	public QuestChatScript _chatScript;
	public string m_imageName;
	public string m_name;
	public string m_explain;

	public void Reset()
	{
		_chatScript = null;
		m_imageName = string.Empty;
		m_name = string.Empty;
		m_explain = string.Empty;
	}
}
