/*
 * Shows one item's icon, name, owned count, price, description and optional skill, closing on any
 * left mouse press and releasing itself once the hide effect ends. OpenPanel shows the panel, then
 * Refresh fills it from the inventory and the item script.
 */
using System;
using UnityEngine;

public class DetailItemIconPanel : Prefab2D
{
	public UISprite m_itemIconSprite;
	public UISprite m_soulStoneSprite;
	public CustomLabel m_nameLabel;
	public CustomLabel m_numLabel;
	public CustomLabel m_priceLabel;
	public CustomLabel m_explain;
	public DetailSkillInfo m_skillInfo;
    public GameObject m_skillInfoObject;

	int m_numItem;
	
	ItemScript m_script;

	public void Update()
	{	
		if( Input.GetMouseButtonDown(0) )
		{
			ClosePanel();
		}	   
	}

	public override void EffectHideEnd()
	{
		base.EffectHideEnd();

		Release();
	}

	public void OpenPanel( int itemIndex )
	{
		ShowPanel();

		Refresh( itemIndex);
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public void Refresh( int itemIndex )
	{
		InvenSaveData saveData = UserInfo.Instance.invenData.GetInvenInfoByItemIndex(itemIndex);

		// Items missing from the inventory show a count of zero.
		if(saveData != null)
		{
			m_numItem = saveData.num;
		}
		else
		{
			m_numItem = 0;
		}

		m_script = ScriptManager.Instance.GetItemScript(itemIndex);

		if (m_script._itemType == ItemType.SoulStone)
		{
			// Soul stones parse the single character after the first underscore of the index name,
			// e.g. "Stone_3" gives sprite "SoulStone3", and use the character icon atlas.
			int index = m_script._itemIndexName.IndexOf("_");
		   
			int num = int.Parse(m_script._itemIndexName.Substring(index + 1, 1));
			m_soulStoneSprite.gameObject.SetActive(true);
			m_soulStoneSprite.spriteName = string.Format("SoulStone{0}", num);
			m_itemIconSprite.atlas = ResourceManager.Instance.GetAtlas("CharacterIcon_Atlas");
		}
		else
		{
			m_soulStoneSprite.gameObject.SetActive(false);
			m_itemIconSprite.atlas = ResourceManager.Instance.GetAtlas("Icon_Atlas");
		}

		m_itemIconSprite.spriteName = string.Format("{0}", m_script._icon);

		m_nameLabel.SetText(m_script._itemName );
		m_numLabel.SetTextScriptArgument(new object[]{m_numItem});
		m_priceLabel.SetTextScriptArgument(new object[]{m_script._price});
		m_explain.SetText(m_script._explain );

		// A skill index of 0 means no skill, so the skill section is hidden.
		if( m_script._skillIndex == 0 )
		{
            m_skillInfoObject.SetActive(false);
		}
		else
		{
            m_skillInfoObject.SetActive(true);
            m_skillInfoObject.gameObject.SetActive(true);
			m_skillInfo.SetSkillInfo(m_script._skillIndex, 1);
		}
	}

}
