using UnityEngine;

/// <summary>
/// The town's assets bar: gold, soul, crystal and action points with the time to the next point.
/// It follows the timers once a second; callers that change assets call Refresh to show it at once.
/// </summary>
public class AssetsPanel : FFMonoBehaviour
{
	static AssetsPanel instance;
	public static AssetsPanel Instance
	{
		get { return instance; }
	}

	public CustomLabel m_goldLabel;
	public CustomLabel m_soulLabel;
	public CustomLabel m_crystalLabel;
	public CustomLabel m_actionPointLabel;
	public CustomLabel m_actionPointTimeLabel;

	public override void Awake()
	{
		base.Awake();
		instance = this;
	}

	void Start()
	{
		Refresh();
	}

	public override void UpdateOneSecond()
	{
		Refresh();
	}

	public void Refresh()
	{
		m_goldLabel.SetText(Util.ThousandComma(UserInfo.Instance.invenData.gold));
		m_soulLabel.SetText(Util.ThousandComma(UserInfo.Instance.invenData.soul));
		m_crystalLabel.SetText(Util.ThousandComma(UserInfo.Instance.invenData.crystal));
		m_actionPointLabel.SetTextArgument("{0} / {1}", UserInfo.Instance.invenData.actionPoint, UserInfo.Instance.playerData.maxActionPoint);

		// The countdown reads zero while action points are full, and is hidden then.
		TimeData remainTime = TimerManager.Instance.actionPointTimer.GetCurrTime();
		if (remainTime.totalSeconds <= 0)
		{
			m_actionPointTimeLabel.SetActive(false);
		}
		else
		{
			m_actionPointTimeLabel.SetActive(true);
			m_actionPointTimeLabel.SetTextArgument("{0:00}:{1:00}", remainTime.minutes, remainTime.seconds);
		}
	}
}
