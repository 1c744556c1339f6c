/*
 * Keeps the battle speed as a scene singleton and turns it into Unity's global Time.timeScale.
 * Start reads the speed stored in the option data, StartGame forces the top speed for automatic
 * battles, and BattleSpeedUp steps to the next speed and writes it back. EndBattle restores normal
 * time and blocks speed changes until StartGame runs again.
 */
using UnityEngine;

public class BattleSpeedManager : FFMonoBehaviour
{
	static BattleSpeedManager instance;
	public static BattleSpeedManager Instance
	{
		get
		{
			return instance;
		}
	}

	BattleSpeed m_battleSpeed = BattleSpeed.Normal;
	public CustomButton m_speedButton;

	bool m_endGame = false;

	public override void Awake()
	{
		base.Awake();
		instance = this;
	}

	public void Start()
	{
		m_battleSpeed = UserInfo.Instance.optionData.battleSpeed;
		m_speedButton.m_text.SetTextScriptArgument(m_battleSpeed.ToString());
	}

	public void StartGame()
	{
		m_endGame = false;

		// The forced Unlimit speed is not written to the option data, so the player's own choice
		// is kept.
		if (UserInfo.Instance.stageData.autoBattleSystem || AutoTestManager.Instance)	// 자동전투에 한해서 최대 배속
		{
			m_battleSpeed = BattleSpeed.Unlimit;
		}

		ApplySpeed(false);
	}

	void ApplySpeed(bool showInfo)
	{
		m_speedButton.m_text.SetTextScriptArgument(m_battleSpeed.ToString());
		// The four speeds map to timeScale 1, 2, 3 and 4. Any other value leaves timeScale as it
		// was, though the button text still changes.
		switch (m_battleSpeed)
		{
			case BattleSpeed.Normal:
				Time.timeScale = 1;
				if (showInfo)
				{
					PopupInfo.Instance.SetTextIndex("SpeedNormalInfo");
				}
				break;

			case BattleSpeed.Fast:
				Time.timeScale = 2;
				if (showInfo)
				{
					PopupInfo.Instance.SetTextIndex("SpeedFastInfo");
				}
				break;

			case BattleSpeed.VeryFast:
				Time.timeScale = 3;
				if (showInfo)
				{
					PopupInfo.Instance.SetTextIndex("SpeedVeryFastInfo");
				}
				break;

			case BattleSpeed.Unlimit:
				Time.timeScale = 4;
				if (showInfo)
				{
					PopupInfo.Instance.SetTextIndex("SpeedUnlimitInfo");
				}
				break;
		}
	}

	public void EndBattle()
	{
		Time.timeScale = 1;
		m_endGame = true;
	}

	public BattleSpeed battleSpeed
	{
		get
		{
			return m_battleSpeed;
		}
	}

	public void BattleSpeedUp()
	{
		if (m_endGame)
		{
			return;
		}

		// Steps through the enum and wraps around. From Unlimit, adding 1 reaches Max, which
		// resets the speed to Normal. This needs the speed values to be consecutive up to Max.
		m_battleSpeed += 1;
		if (m_battleSpeed >= BattleSpeed.Max)
		{
			m_battleSpeed = BattleSpeed.Normal;
		}
		// Storing the choice here means the next Start reads it back.
		UserInfo.Instance.optionData.battleSpeed = m_battleSpeed;

		ApplySpeed(true);
	}

	public void PauseGame(bool pause)
	{
	}
}
