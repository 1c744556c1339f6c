/*
 * Data reset confirmation: the label shows the bought-crystal count, and Reset proceeds only when
 * the input reads exactly "Reset".
 */
using UnityEngine;

public class ResetDataPanel : FFMonoBehaviour 
{
	public CustomLabel m_label;
	public UIInput m_resetInput;

	public void SetActive(bool active)
	{
		base.gameObject.SetActive(active);
		m_label.SetTextScriptArgument(UserInfo.Instance.playerData.GetBuyCrystal().ToString());
		m_resetInput.value = string.Empty;
	}

	public void Reset()
	{
		string resetStr = m_resetInput.value;
		if (resetStr != "Reset")
		{
			return;
		}
		
		SetActive(false);
		
		// The bought crystals, language and linked account are read before DeleteAll and restored
		// after it, so purchases survive the reset. For example, 50 bought crystals are recorded
		// again and 50 Crystal items are granted to the fresh inventory.
		int buyCrystal = UserInfo.Instance.playerData.GetBuyCrystal();
        
        LanguageIndex languageIndex = ScriptManager.Instance.languageIndex;
        string accountName = UserInfo.Instance.GetLinkAccount();
        PlayerPrefs.DeleteAll();
        UserInfo.Instance.SetLinkAccount(accountName);
        ScriptManager.Instance.SaveLanguageData(languageIndex);
		
		UserInfo.Instance.playerData.BuyCrystal(buyCrystal);
		UserInfo.Instance.invenData.AddItem(Util.ChangeFromItemNameToItemIndex("Crystal"), buyCrystal);

        ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
        Loading.Instance.loadingScene = "TownScene";
    }

	public void Cancel()
	{
		SetActive(false);
	}
}
