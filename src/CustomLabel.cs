/*
 * Wraps a UILabel so its text can be set from script text keys, filled in with arguments and
 * registered by key with UIControllManager. Awake registers the label when the manager exists, and
 * it applies m_textString as a text key unless SetText has already run. Every setter ends in
 * SetText, which replaces %p with the player name when UserInfo exists. OnDestroy removes only
 * labels that Awake registered.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CustomLabel : MonoBehaviour
{
	bool m_addUIManager;
	bool m_firstSetting;

	public UILabel	m_text;
	public string	m_labelIndex = string.Empty;
	public string	m_textString = string.Empty;
	
	public void Awake()
	{
		if(UIControllManager.Instance)
		{
			m_addUIManager = true;
			UIControllManager.Instance.AddLabel(this);
		}

		if (m_textString != null && m_textString != string.Empty)
		{
			// SetText sets m_firstSetting, so text given before Awake is not overwritten by the
			// default key.
			if (!m_firstSetting)
			{
				SetTextIndex(m_textString);
			}
		}
	}

	public void OnDestroy()
	{
		if(UIControllManager.Instance && m_addUIManager)
		{
			// The label is removed by m_labelIndex, so if that field changes after registration,
			// the manager keeps the old key.
			UIControllManager.Instance.RemoveCustomLabel(m_labelIndex);
		}
	}
	
	void Update()
	{
	}
	
	public void Refresh()
	{
		if(m_textString == string.Empty || m_textString == null)
		{
			return;
		}
		if(m_text == null)
		{
			Debug.Log(string.Format("{0}, {1} Label`s text is null", name, m_textString));
			return; 
		}
		m_text.text = TextScript.GetText(m_textString);
	}

	public void SetText(string text)
	{
		m_firstSetting = true;

		if (text == null)
		{
			Debug.Log("text is null");
			return;
		}
		if (UserInfo.Instance)
		{
			text = text.Replace("%p", UserInfo.Instance.playerData.playerName);
		}

		m_text.text = text;
	}

	public void SetArgument(params object[] args)
	{
		// Uses the label's current text as the format string, so this only works while that text
		// still has placeholders such as {0}.
		SetText(string.Format(m_text.text, args));
	}

	public void SetTextArgument(string text, params object[] args)
	{
		SetText(string.Format(text, args));
	}

	public void SetTextScriptArgument(params object[] args)
	{
		string text = ScriptManager.Instance.GetText(m_textString, false);

		// This only logs the key and where the object sits in the scene; it still goes on to
		// format and set the text.
		if(text == null || text == string.Empty || Util.CheckStringArgument(text, args.Length) == true)
		{
			Debug.Log(m_textString);
			Debug.Log(gameObject.name);
			Debug.Log(gameObject.transform.parent.name);
		}
		SetText(string.Format(text, args));
	}

	public void SetTextIndex(string textIndex)
	{
		if (ScriptManager.Instance == null)
		{
			return;
		}
		string text = ScriptManager.Instance.GetText(textIndex, false);
		if (text == null)
		{
			Debug.Log(string.Format("SetTextIndex text is null! textIndex={0}", textIndex));
			return;
		}
		SetText(text);
	}

	public void SetTextIndexArgument(string textIndex, params object[] args)
	{
		string text = ScriptManager.Instance.GetText(textIndex, false);
		SetText(string.Format(text, args));
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public string GetText()
	{
		if (m_text == null)
		{
			return null;
		}

		return m_text.text;
	}

	public Color color
	{
		get{ return m_text.color; }
		set{ m_text.color = value; }
	}
}
