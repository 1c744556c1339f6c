using UnityEngine;

/// <summary>
/// The unit card of the unit info panel: the unit's picture for its grade and its type mark.
/// </summary>
public class CardInfo : FFMonoBehaviour
{
	public UISprite m_cardSprite;
	public UISprite m_typeSprite;
	public GameObject m_evolutionEffect;

	public void SetCard(UnitScript unitScript, int grade)
	{
		m_cardSprite.spriteName = Util.FindEvolutionImage(unitScript, grade);
		m_typeSprite.spriteName = Util.GetTypeSpriteName(unitScript._unitType);
	}

	/// <summary>
	/// Played over the card after evolution, rebirth or combination; switching the effect off and
	/// on restarts it.
	/// </summary>
	public void StartEvolutionEffect()
	{
		m_evolutionEffect.SetActive(false);
		m_evolutionEffect.SetActive(true);
	}
}
