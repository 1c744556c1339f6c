/*
 * Runs the login screen: when the fade-in ends it restores the saved sound settings and plays
 * audio, then Update waits three seconds before StartGame. StartGame opens language selection if
 * no language is stored, otherwise it signs in through AndroidManager, and the result opens either
 * the main menu or the account-link panel. It also holds debug, auto-test and hidden save-check
 * entry points.
 */
using UnityEngine;

public class LoginScene : FFMonoBehaviour 
{
    private static LoginScene instance = null;
    public float m_elapsedTime = 0;
    private bool m_startElapsedTime;
	
	public CustomLabel m_versionLabel;

    private int m_checkSavedFile = 0;
	
	public CheckSaveFilePanel m_checkPanel;
	
	public LinkAccountPanel m_linkAccountPanel;
	public AndMenuPanel m_andMenuPanel;
	public IosMenuPanel m_iosMenuPanel;

	public ChangeAccountPanel m_changeAccountPanel;

	public CustomLabel m_resetDataConfirmLabel;
	private bool m_elapsedTimeComplete;
	
	public GameObject m_rain;	
	public GameObject m_thunder;
	public FadeInManager m_fadeinManager;
	public ChangeLanguagePanel m_settingLanguagePanel;
	public RequireUpdatePanel m_requireUpdatePanel;
	public RequireLoginPanel m_requireLoginPanel;
	public StartMenuPanel	m_startMenuPanel;

    public static LoginScene Instance
    {
        get 
        { 
            return instance; 
        }
    }

	public override void Awake()
	{
		base.Awake();
		// A second instance still runs base.Awake but leaves the first as the singleton.
		if (instance != null)
		{
			return;
		}
		
		instance = this;

		LogSystem.Instance.Refesh();
		UICamera.mainCamera.orthographicSize = Util.GetResolutionValue ();
		m_fadeinManager.gameObject.SetActive(true);

	}

	void Update()
    {
        if(!m_startElapsedTime)
        {
            return;
        }
        if(m_elapsedTimeComplete)
        {
			return;
        }
        // The timer runs only after EndFadeIn sets the flag. Once 3 seconds have built up, the
        // complete flag makes StartGame run once.
        m_elapsedTime += Time.deltaTime;
        if(m_elapsedTime < 3)
        {
            return;
        }
		m_elapsedTimeComplete = true;		
        StartGame();
    }

	public void EndFadeIn()
	{
		m_rain.SetActive (true);
		m_thunder.SetActive (true);

		OptionSaveData data = null;
		object optionOb = Util.LoadBinaryFormat("OptionSaveData");
		if (optionOb != null)
		{
			data = (OptionSaveData)optionOb;
			SoundManager.Instance.SoundOnOff(data._onSound);
			SoundManager.Instance.MusicOnOff(data._onMusic);
		}
		
		SoundManager.Instance.PlayTownBgmRandom();
		SoundManager.Instance.PlayActionSound("Thunder");
        m_startElapsedTime = true;
	}

	public void StartGame()
	{
		LanguageIndex languageIndex = ScriptManager.Instance.LoadLanguageData ();
		// None means no language has been stored, so the language panel opens and login does not
		// start.
		if (languageIndex == LanguageIndex.None) {
			m_settingLanguagePanel.OpenPanel();
			return;
		}
		
		ProcessLogIn ();
	}
	
	public void ProcessLogIn()
	{
		WaitPanel.Instance.OpenPanel("WaitResponse");

		SA.Analytics.Google.GA_Manager.StartTracking ();
		AndroidManager.Instance.Login (GoogleLoginResult);
	}
		
	public void GoogleLoginResult(bool result)
	{
		if (result) {
			m_andMenuPanel.SetActive(true);
		} else {
			WaitPanel.Instance.ClosePanel();
			m_linkAccountPanel.SetActive(true);
		}
	}
	
	public void DebugMode()
	{
		PlayerPrefs.DeleteAll();
		UserInfo.Instance.SetTutorialSkip ();
		ProcessLogIn ();
	}

	public void AutoTestMode()
	{
		GameObject noRemoveObject = GameObject.Find ("NoRemoveManager");
		noRemoveObject.AddComponent<AutoTestManager> ();

		PlayerPrefs.DeleteAll();
		UserInfo.Instance.SetAutoTest ();
		ResourceManager.Instance.ClonePrefab ("Loading",Vector3.zero);
		Loading.Instance.loadingScene = "TownScene";
	}
	
	/// <summary>
	/// Counts calls: calls one to five return, the sixth opens the check panel, and the large
	/// negative reset keeps later calls from reopening it.
	/// </summary>
	public void CheckSavedFile()
	{
		m_checkSavedFile++;
		if (m_checkSavedFile <= 5)
		{
			return;
		}
		m_checkSavedFile = -9999999;
		m_checkPanel.OpenPanel();
	}
}
