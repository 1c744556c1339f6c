/*
 * Fills one stat row whose icon, localized name and explanation are all keyed on the enum name,
 * e.g. MaxHealthPoint uses sprite "Stat_MaxHealthPoint" and text keys "MaxHealthPoint" and
 * "MaxHealthPointExplain"; the value format depends on the stat.
 */
using UnityEngine;

public class DetailStatList : MonoBehaviour
{
	public UISprite m_statSprite;
	public CustomLabel m_statLabel;
	public CustomLabel m_statKoreanLabel;
	public CustomLabel m_statExplainLabel;

	public void SetStat(StatusIndex statIndex, float statValue, int level)
	{
		// statSprite
		string statName = statIndex.ToString();
		
		m_statSprite.spriteName = string.Format("Stat_{0}", statName);
		m_statKoreanLabel.SetText( ScriptManager.Instance.GetText( statName ) );		

		if(statIndex == StatusIndex.MaxHealthPoint || statIndex == StatusIndex.MaxManaPoint
			|| statIndex == StatusIndex.PhysicalAttack || statIndex == StatusIndex.MagicalAttack
			|| statIndex == StatusIndex.Move)
		{
			m_statLabel.SetTextArgument("{0}", Util.Lower(statValue));
			m_statExplainLabel.SetText( ScriptManager.Instance.GetText( string.Format("{0}Explain", statName) ) );
		}
		else if(statIndex == StatusIndex.PhysicalDefence || statIndex == StatusIndex.MagicalDefence)
		{
			m_statLabel.SetTextArgument("{0}", Util.Lower(statValue));
			// Defence rows format their explanation with the figure Util.CalcDefense derives from
			// the value and the level; level is used nowhere else.
			float percentOfDamageDecrease = Util.CalcDefense(statValue, level);
			m_statExplainLabel.SetTextArgument( ScriptManager.Instance.GetText( string.Format("{0}Explain", statName) ), percentOfDamageDecrease );
		}
		else if(statIndex == StatusIndex.TurnSpeed)
		{
			m_statLabel.SetTextArgument("{0}", Util.Upper(statValue));
			m_statExplainLabel.SetText( ScriptManager.Instance.GetText( string.Format("{0}Explain", statName) ) );
		}
		else
		{
			// Remaining stats print the raw value with two decimals and a literal percent sign,
			// e.g. 12.5 shows as "12.50%".
			m_statLabel.SetTextArgument("{0:F2}%", statValue);
			m_statExplainLabel.SetText( ScriptManager.Instance.GetText( string.Format("{0}Explain", statName) ) );
		}
	}
}
