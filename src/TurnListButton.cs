using UnityEngine;

/// <summary>
/// Icon of one unit in the turn list with the turn speed left before it acts. When its turn ends
/// it shows the unit's next turn speed for a moment before the list moves it to the back.
/// </summary>
public class TurnListButton : MonoBehaviour
{
	const float NEXT_TURN_TIME = 0.5f;

	public UISprite m_background;
	public UISprite m_iconSprite;
	public CustomLabel m_turnLabel;
	public CustomLabel m_nextTurnLabel;

	float m_nextTurnTime;

	// 이동 연출의 출발 위치
	public Vector3 startPosition { get; set; }

	public Unit unit { get; private set; }

	void Update()
	{
		if (m_nextTurnTime > 0)
		{
			m_nextTurnTime -= Time.deltaTime;
		}
	}

	public void SetUnit(Unit setUnit)
	{
		unit = setUnit;
		m_iconSprite.spriteName = unit.unitStatus._unitScript._unitIndexName;
		m_background.spriteName = string.Format("Turn{0}", unit.GetTeamIndex());
		m_nextTurnLabel.SetActive(false);
	}

	public void Refresh()
	{
		m_turnLabel.SetTextArgument("{0}", Util.Upper(unit.unitStatus._currTurnSpeed));
	}

	/// <summary>
	/// Zero hides the next-turn value again.
	/// </summary>
	public void SetNextTurn(float nextTurn)
	{
		if (nextTurn <= 0)
		{
			m_nextTurnLabel.SetActive(false);
			m_nextTurnTime = 0;
			return;
		}

		m_nextTurnLabel.SetActive(true);
		m_nextTurnLabel.SetTextArgument("+{0}", Util.Upper(nextTurn));
		m_nextTurnTime = NEXT_TURN_TIME;
	}

	public bool IsNextTurnEndEffect()
	{
		return m_nextTurnTime <= 0;
	}
}
