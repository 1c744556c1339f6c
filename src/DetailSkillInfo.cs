/*
 * Fills a skill detail card for one skill index and level: the name, a level digit sprite, use
 * type, passive or active styling, mana cost, cooldown, range, a trait list, a damage or heal
 * summary and the explanation. It also draws the skill's area on a grid of tile children laid out
 * 7 per row, with the centre at column 3, row 3. Each call first strips the UISprites from every
 * tile. GetTileSprite then adds a fresh red sprite to each covered cell, and the centre is
 * recoloured orange. Passive skills skip the drawing, so their grid is only cleared.
 */
using UnityEngine;

public class DetailSkillInfo : MonoBehaviour
{
    public UISprite m_titleSprite = null;
    public UISprite m_levelSprite = null;

    public CustomLabel m_nameLabel = null;

    public CustomLabel m_enableUseTypeLabel = null;
    public CustomLabel m_skillTypeLabel = null;
    public CustomLabel m_useMpLabel = null;
    public CustomLabel m_coolTimeLabel = null;
    public CustomLabel m_rangeLabel = null;
    public CustomLabel m_characterLabel = null;
    public CustomLabel m_damageInfoLabel = null;
    public CustomLabel m_explainLabel = null;

    public UIGrid m_tileRadiusGrid = null;

    /// <summary>
    /// Cached grid transform, set on the first SetSkillInfo; GetTileSprite reads it, so
    /// GetTileSprite only works after SetSkillInfo has run once.
    /// </summary>
    Transform m_tileRadiusTransform = null;

    public void SetSkillInfo(int skillIndex, int level)
    {
        if (m_tileRadiusTransform == null)
        {
            m_tileRadiusTransform = m_tileRadiusGrid.transform;
        }

        SkillScript skillScript = ScriptManager.Instance.GetSkillScript(skillIndex);
        // Picks the digit sprite by name, so level 2 uses "Num2".
        m_levelSprite.spriteName = string.Format("Num{0}", level);
        m_nameLabel.SetTextArgument("{0}", skillScript._skillName);

        // Level is 1-based: level 1 reads entry 0, and level 0 or a level above the number of
        // entries fails here.
        SkillLevelData data = skillScript._skillLevelData[level - 1];

        // 사용처
        m_enableUseTypeLabel.SetTextScriptArgument(ScriptManager.Instance.GetText(skillScript._skillType.ToString()));
        // 타일 지우기
        for (int index = 0; index < m_tileRadiusGrid.transform.childCount; ++index)
        {
            // The removal below is immediate, so the old sprites are gone before GetTileSprite
            // adds new ones later in this same call; otherwise a tile could carry two sprites.
            UISprite[] destroySprites = m_tileRadiusGrid.transform.GetChild(index).GetComponents<UISprite>();

            for (int spriteIndex = 0; spriteIndex < destroySprites.Length; ++spriteIndex)
                DestroyImmediate(destroySprites[spriteIndex]);
        }

        if (skillScript._passiveSkill == true)
        {
            // Passive skills get the blue title colour, the same one DetailSkillList uses for
            // passive frames; mana, cooldown and range show as zero and the trait and damage lines
            // are blank.
            m_titleSprite.color = new Color(78.0f / 255.0f, 195.0f / 255.0f, 230.0f / 255.0f);
            m_skillTypeLabel.SetTextScriptArgument(ScriptManager.Instance.GetText("PassiveSkill"));
            m_useMpLabel.SetTextScriptArgument(0);
            m_coolTimeLabel.SetTextScriptArgument(0);
            m_rangeLabel.SetTextScriptArgument(0, 0);
            m_characterLabel.SetText(string.Empty);
            m_damageInfoLabel.SetText(string.Empty);
        }
        else
        {
            m_titleSprite.color = new Color(215.0f / 255.0f, 120.0f / 255.0f, 47.0f / 255.0f);
            m_skillTypeLabel.SetTextScriptArgument(ScriptManager.Instance.GetText("ActiveSkill"));
            m_useMpLabel.SetTextScriptArgument(data._useMana);
            m_coolTimeLabel.SetTextScriptArgument(data._coolTime);
            m_rangeLabel.SetTextScriptArgument(data._rangeSize.x, data._rangeSize.z);

            // Each set flag appends its text followed by ", ", including the last one, so
            // NoDuplicate plus NoRegist gives "A, B, "; with no flags the label gets an empty
            // string.
            string characterPutra = string.Empty;
            if (skillScript._noDuplicate == true)
            {
                characterPutra += string.Format("{0}, ", ScriptManager.Instance.GetText("NoDuplicate"));
            }

            if (skillScript._noRegist == true)
            {
                characterPutra += string.Format("{0}, ", ScriptManager.Instance.GetText("NoRegist"));
            }

            if (skillScript._noPurification == true)
            {
                characterPutra += string.Format("{0}, ", ScriptManager.Instance.GetText("NoPurification"));
            }

            m_characterLabel.SetTextScriptArgument(characterPutra);

            // Cleared first, so Buff, Debuff, Purification and Summon, and data with no percent
            // and no status, leave the line empty.
            m_damageInfoLabel.SetText(string.Empty);
            if (data._useEssence == false)
            {

                // Within each action type only one text is shown, in priority order: the physical
                // attack percent, then the magic percent, then the applied status with its value.
                switch (skillScript._skillActionType)
                {
                    case SkillActionType.NormalAttack:
                        if (data._pAtkPercent != 0)
                        {
                            m_damageInfoLabel.SetTextIndexArgument("SkillPDVanishHealInfo", data._pAtkPercent);
                        }
                        else if (data._mAtkPercent != 0)
                        {
                            m_damageInfoLabel.SetTextIndexArgument("SkillMDVanishHealInfo", data._mAtkPercent);
                        }
                        else if (data._applyStatus != StatusIndex.None)
                        {
                            // Chooses the text key for a status taken from the attacker versus one
                            // taken from the defender.
                            if (data._attackerStatus == true)
                            {
                                m_damageInfoLabel.SetTextIndexArgument("SkillStatusAttackerVanishHealInfo",
                                        ScriptManager.Instance.GetText(data._applyStatus.ToString()),
                                        data._applyStatusValue);
                            }
                            else // Defender Status
                            {
                                m_damageInfoLabel.SetTextIndexArgument("SkillStatusDefenderVanishHealInfo",
                                        ScriptManager.Instance.GetText(data._applyStatus.ToString()),
                                        data._applyStatusValue);
                            }
                        }
                        break;
                    case SkillActionType.RecoveryHp:
                        if (data._pAtkPercent != 0)
                        {
                            m_damageInfoLabel.SetTextIndexArgument("SkillPDRecoveryHealInfo", data._pAtkPercent);
                        }
                        else if (data._mAtkPercent != 0)
                        {
                            m_damageInfoLabel.SetTextIndexArgument("SkillMDRecoveryHealInfo", data._mAtkPercent);
                        }
                        else if (data._applyStatus != StatusIndex.None)
                        {
                            if (data._attackerStatus == true)
                            {
                                m_damageInfoLabel.SetTextIndexArgument("SkillStatusAttackerRecoveryHealInfo",
                                        ScriptManager.Instance.GetText(data._applyStatus.ToString()),
                                        data._applyStatusValue);
                            }
                            else // Defender Status
                            {
                                m_damageInfoLabel.SetTextIndexArgument("SkillStatusDefenderRecoveryHealInfo",
                                        ScriptManager.Instance.GetText(data._applyStatus.ToString()),
                                        data._applyStatusValue);
                            }
                        }
                        break;
                    case SkillActionType.RecoveryMp:
                        if (data._pAtkPercent != 0)
                        {
                            m_damageInfoLabel.SetTextIndexArgument("SkillPDRecoveryManaInfo", data._pAtkPercent);
                        }
                        else if (data._mAtkPercent != 0)
                        {
                            m_damageInfoLabel.SetTextIndexArgument("SkillMDRecoveryManaInfo", data._mAtkPercent);
                        }
                        else if (data._applyStatus != StatusIndex.None)
                        {
                            if (data._attackerStatus == true)
                            {
                                m_damageInfoLabel.SetTextIndexArgument("SkillStatusAttackerRecoveryManaInfo",
                                        ScriptManager.Instance.GetText(data._applyStatus.ToString()),
                                        data._applyStatusValue);
                            }
                            else // Defender Status
                            {
                                m_damageInfoLabel.SetTextIndexArgument("SkillStatusDefenderRecoveryManaInfo",
                                        ScriptManager.Instance.GetText(data._applyStatus.ToString()),
                                        data._applyStatusValue);
                            }
                        }
                        break;
                    case SkillActionType.Buff:
                        break;
                    case SkillActionType.Debuff:
                        break;
                    case SkillActionType.Purification:
                        break;
                    case SkillActionType.Summon:
                        break;
                }
            }
            else
            {
                m_damageInfoLabel.SetText(string.Empty);
            }


            // 레인지
            switch (data._radiusSize.sizeIndex)
            {
                case TileSizeIndex.None:
                    // Debug.Break pauses the editor; no shape is drawn for None or Box, though the
                    // centre tile below is still marked.
                    Debug.Break();
                    break;
                case TileSizeIndex.Quadrangle:
                    {
                        // Quadrangle fills the whole rectangle: x = 1 and z = 1 mark the 3×3 block
                        // of columns 2–4 and rows 2–4.
                        for (int x = -data._radiusSize.x; x <= data._radiusSize.x; ++x)
                        {
                            for (int z = -data._radiusSize.z; z <= data._radiusSize.z; ++z)
                            {
                                // Only indices outside the grid's child range are dropped, so a
                                // column past 0–6 lands in the next row: (7,3) is index 28, the
                                // same as (0,4).
                                var sprite = GetTileSprite(3 + x, 3 + z);
                                if (sprite == null)
                                    continue;

                                sprite.color = Color.red;
                            }
                        }
                    }
                    break;
                case TileSizeIndex.Rhomboidal:
                    {
                        // Rhomboidal marks a diamond of Manhattan radius x. Row offset 0 covers
                        // column 3 from side −x to x. Each offset r > 0 covers columns 3+r and 3−r
                        // over the remaining width. For x = 2 that is 5 + 6 + 2 = 13 cells.
                        for (int rhombsIndex = 0; rhombsIndex <= data._radiusSize.x; ++rhombsIndex)
                        {
                            for (int side = -data._radiusSize.x + rhombsIndex; side <= data._radiusSize.x - rhombsIndex; ++side)
                            {
                                if (rhombsIndex == 0)
                                {
                                    var sprite = GetTileSprite(3, 3 + side);
                                    if (sprite == null)
                                        continue;

                                    sprite.color = Color.red;
                                }
                                else
                                {
                                    var sprite_pp = GetTileSprite(3 + rhombsIndex, 3 + side);
                                    var sprite_mn = GetTileSprite(3 - rhombsIndex, 3 - side);
                                    // Unity objects convert to bool, so this skips the tiles
                                    // GetTileSprite returned as null.
                                    if (sprite_pp)
                                        sprite_pp.color = Color.red;

                                    if (sprite_mn)
                                        sprite_mn.color = Color.red;
                                }
                            }
                        }
                    }

                    break;
                case TileSizeIndex.Line:
                    {
                        // Line marks a cross: x arms left and right, and z arms up and down. x = 2
                        // with z = 1 marks 4 + 2 = 6 cells besides the centre.
                        for (int x = 1; x <= data._radiusSize.x; ++x)
                        {
                            var sprite_pp = GetTileSprite(3 + x, 3);
                            var sprite_mn = GetTileSprite(3 - x, 3);
                            if (sprite_pp)
                                sprite_pp.color = Color.red;

                            if (sprite_mn)
                                sprite_mn.color = Color.red;
                        }
                        for (int z = 1; z <= data._radiusSize.z; ++z)
                        {
                            var sprite_pp = GetTileSprite(3, 3 + z);
                            var sprite_mn = GetTileSprite(3, 3 - z);

                            if (sprite_pp)
                                sprite_pp.color = Color.red;

                            if (sprite_mn)
                                sprite_mn.color = Color.red;
                        }
                    }
                    break;
                case TileSizeIndex.HalfLine:
                    {
                        // HalfLine marks one arm per axis, and the sign picks its side: x = −2
                        // marks columns 2 and 1, and x = 2 marks columns 4 and 5.
                        if (data._radiusSize.x < 0)
                        {
                            for (int x = -1; x >= data._radiusSize.x; --x)
                            {
                                var sprite_pp = GetTileSprite(3 + x, 3);
                                if (sprite_pp == null)
                                    continue;

                                sprite_pp.color = Color.red;
                            }
                        }
                        else
                        {
                            for (int x = 1; x <= data._radiusSize.x; ++x)
                            {
                                var sprite_pp = GetTileSprite(3 + x, 3);
                                if (sprite_pp == null)
                                    continue;

                                sprite_pp.color = Color.red;
                            }
                        }

                        if (data._radiusSize.z < 0)
                        {
                            // Both z branches subtract z from 3, so z = −2 marks rows 4 and 5,
                            // while z = 2 marks rows 2 and 1.
                            for (int z = -1; z >= data._radiusSize.z; --z)
                            {
                                var sprite_pp = GetTileSprite(3, 3 - z);
                                if (sprite_pp == null)
                                    continue;

                                sprite_pp.color = Color.red;
                            }
                        }
                        else
                        {
                            for (int z = 1; z <= data._radiusSize.z; ++z)
                            {
                                var sprite_pp = GetTileSprite(3, 3 - z);
                                if (sprite_pp == null)
                                    continue;

                                sprite_pp.color = Color.red;
                            }
                        }
                    }
                    break;
                case TileSizeIndex.Box:
                    {
                        Debug.Break();
                    }
                    break;
            }

            // GetTileSprite adds another sprite at the centre and colours it orange, even where a
            // shape has already marked that cell.
            var spr = GetTileSprite(3, 3);
            spr.color = new Color(230f / 255f, 128f / 255f, 0f / 255f);
        }
        // The explanation is set for both passive and active skills.
        m_explainLabel.SetText(data._explain);
    }

    /// <summary>
    /// Maps column x and row z to child index 7·z + x, so (3,3) is 24, the middle of a 7×7 grid;
    /// indices outside 0..childCount−1 return null. Each call activates the child and adds a new
    /// 14×14 "Tile" sprite from "GUI_Atlas" at depth 4. These added sprites are what the clearing
    /// loop in SetSkillInfo removes on the next call.
    /// </summary>
    UISprite GetTileSprite(int x, int z)
    {
        int index = 7 * z + x;

        if (index >= m_tileRadiusTransform.childCount)
            return null;

        if (index < 0)
            return null;

        GameObject child = m_tileRadiusTransform.GetChild(index).gameObject;
        child.SetActive(true);

        var sprite = child.AddComponent<UISprite>();
        sprite.atlas = ResourceManager.Instance.GetAtlas("GUI_Atlas");
        sprite.spriteName = "Tile";
        sprite.width = 14;
        sprite.height = 14;
        sprite.depth = 4;

        return sprite;
    }
}
