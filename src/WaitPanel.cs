/*
 * A wait dialog created once on demand and kept across scenes. Opening it shows a localized
 * message and sets the manager's back-function lock, which ClosePanel clears before closing.
 */
using UnityEngine;

public class WaitPanel : Prefab2D
{
    private static WaitPanel m_instance = null;
    public static WaitPanel Instance
    {
        get
        {
            if (null == m_instance)
            {
                m_instance = ResourceManager.Instance.ClonePrefab("WaitPanel").GetComponent<WaitPanel>();
                DontDestroyOnLoad(m_instance);
                m_instance.SetActive(false);
            }
            return m_instance;
        }
    }

    public CustomLabel m_label;	
	
	public void OpenPanel(string textIndex)
	{
		// Opening it again while it is shown only changes the text.
		if (!m_show)
		{
			ShowPanel();
		}

		FFMonoBehaviourManager.Instance.lockBackFunction = true;
        m_label.SetText(ScriptManager.Instance.GetText(textIndex));
	}
	
	public override void ClosePanel()
	{
		FFMonoBehaviourManager.Instance.lockBackFunction = false;
		base.ClosePanel();
	}
}
