/*
 * Text-entry panel whose title comes from an InputBoxInfo and whose confirmed text is stored as
 * the player name.
 */
using UnityEngine;
using System;

public class InputBoxPanel : GuiPanel
{
    InputBoxInfo m_info;
    public CustomLabel m_title;
    public UIInput m_input;

    public void OpenPanel()
    {
        ShowPanel();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
    }

    public void SetInputBoxInfo(InputBoxInfo inputInfo)
    {
        m_info = inputInfo;
        m_title.SetText(m_info._title);
    }

    public void InputComplete()
    {
        string val = m_input.value;

        if (m_input.value == string.Empty)
            return;

        if (!val.Equals(null))
        {
            int intLength = val.Length;

            if (!intLength.Equals(0))
            {
                int i;
                // Rejects text containing a standalone Hangul compatibility jamo (U+3130 to
                // U+318F), an unfinished letter, while full Hangul syllables (U+AC00 to U+D7AF)
                // and other characters pass; rejection returns silently.
                for (i = 0; i < val.Length; i++)
                {
                    char c = val[i];
                    if (c >= 0xAC00 && c <= 0xD7AF)
                    {
                        continue;
                    }
                    if (c >= 0x3130 && c <= 0x318F)
                    {
                        return;
                    }
                }
            }
        }
        
        // With no info set the input goes to the player name; any other purpose stores nothing but
        // still broadcasts CompleteInputPanel.
        if (m_info == null)
        {
            UserInfo.Instance.playerData.playerName = m_input.value;
        }
        else
        {
			switch(m_info._inputIndex)
			{
			case InputBoxIndex.PlayerName:
                UserInfo.Instance.playerData.playerName = m_input.value;
				break;
			}
        }

        FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.CompleteInputPanel);
    }
}
