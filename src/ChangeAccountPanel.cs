/*
 * Confirmation panel for switching to the current Google Play Games account: cancelling returns to
 * the link-account panel, and confirming wipes PlayerPrefs except the language, links the new
 * account and loads TownScene.
 */
using UnityEngine;

public class ChangeAccountPanel : FFMonoBehaviour {
	public CustomLabel m_label;

	public void SetActive(bool active)
	{
		base.gameObject.SetActive(active);
		m_label.SetTextScriptArgument(AndroidManager.Instance.GetNameGPGS());
	}

	public void CancelLogin()
	{
		SetActive(false);
		LoginScene.Instance.m_linkAccountPanel.SetActive(true);
	}

    public void ChangeAccount()
	{
        // The language is read before DeleteAll and saved again after it, so the chosen language
        // survives the wipe.
        LanguageIndex languageIndex = ScriptManager.Instance.languageIndex;
        PlayerPrefs.DeleteAll();
        ScriptManager.Instance.SaveLanguageData(languageIndex);
        UserInfo.Instance.SetLinkAccount(AndroidManager.Instance.GetAccountGPGS());
        ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
        Loading.Instance.loadingScene = "TownScene";
    }
}
