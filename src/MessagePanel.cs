/*
 * A message dialog created once on demand and kept across scenes. It shows a localized title and
 * text, and its OK button closes it before running an optional action.
 */
using UnityEngine;

public class MessagePanel : Prefab2D 
{
    private static MessagePanel m_instance = null;
    public static MessagePanel Instance
    {
        get
        {
            if (null == m_instance)
            {
                m_instance = ResourceManager.Instance.ClonePrefab("MessagePanel").GetComponent<MessagePanel>();
                DontDestroyOnLoad(m_instance);
                m_instance.SetActive(false);
            }
            return m_instance;
        }
    }

	public CustomLabel m_titleLabel;
	public CustomLabel m_explainLabel;
	private System.Action m_action;
	
	public void OpenPanel( string titleTextIndex,string textIndex,System.Action action=null)
	{
		ShowPanel ();
		m_action = action;

		// An empty title key clears the title instead of looking up a text.
		if( titleTextIndex != string.Empty ){
			m_titleLabel.SetText( ScriptManager.Instance.GetText (titleTextIndex) );
		}
		else  {
			m_titleLabel.SetText( string.Empty );
		}

		m_explainLabel.SetText( ScriptManager.Instance.GetText (textIndex) );
	}
	
	public void OKButton()
	{
		ClosePanel ();

		if(m_action != null){
			m_action ();
		}

	}
}
