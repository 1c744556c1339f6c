/*
 * Makes the owner unit jump along a raised curve onto the target's position and, when the target
 * cannot be passed, jump back to its start. StartEffect resolves owner and target from
 * SkillManager by the Owner and Target strings, fixes the curve, and decides m_return from the
 * tile behind the target. UpateFrame plays the outbound jump, then the return if one is needed,
 * and SetEnd resets the phase flags. FinalSetting, called after a jump without return, moves the
 * owner's tile registration onto the target's tile.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class JumpingTargetEvent : BasicSkillEvent
{    
    /// <summary>
    /// True when the owner must come back after reaching the target. It is decided in StartEffect
    /// and cleared again if the target is dead on arrival.
    /// </summary>
    bool m_return;

    bool m_startReturn = false;
    bool m_moveTarget = false;

    string m_ownerString;
    string m_targetString;

    Vector3 m_startPos;
    Vector3 m_centerPos;
    Vector3 m_targetPos;

    float m_currTime = 0f;
    float m_frameTime = 0f;

    float m_height = 0f;

    Unit m_owner;
    Unit m_target;

    Tile m_jumpTile;

    List<Tile> m_nearTileList = new List<Tile>();

    public override void Init(XmlNode node)
    {
        XmlAttributeCollection attributes = node.Attributes;

        foreach(XmlAttribute attribute in attributes)
        {
            switch(attribute.Name)
            {
                case "Owner":
                {
                    m_ownerString  = attribute.Value;
                }
                break;

                case "Target":
                {
                    m_targetString = attribute.Value;
                }
                break;

                case "Time":
                {
                    float duration = float.Parse(attribute.Value);
                    m_frameTime = 1.0f / duration;
                }
                break;

                case "Height":
                {
                    m_height  = float.Parse(attribute.Value);
                }
                break;

                default:
                    Debug.Log(string.Format("{0} invalid Data!!", attribute.Name)); 
                break;
            }
        }
    }
    public override void UpateFrame(float value)
    {
        if(m_endSkillAttributeEffect)
            return;

        // Outbound phase. When it completes, the return phase starts on the next frame, because
        // this branch returns early.
        if(m_moveTarget)
        {
            m_currTime += Time.deltaTime * m_frameTime;

            m_owner.pos  = Util.Bezier3(m_startPos, m_centerPos, m_targetPos, m_currTime);

            if(m_currTime >= 1.0f)
            {
                m_owner.pos = m_targetPos;

                m_moveTarget = false;

                m_currTime = 0.0f;

                if(!m_return)
                {
                    SetEnd();
                }
                else
                {
                    // A dead target cancels the return, so m_return becomes false and FinalSetting
                    // will move the owner onto the target's tile.
                    if(m_target.IsCurrState(UnitState.DEAD))
                    {
                        m_return = false;
                        SetEnd();  
                    }
                    else
                    {
                        m_startReturn = true;
                    }
                }

                return;
            }
        }

        if(m_startReturn)
        {
            m_currTime += Time.deltaTime * m_frameTime;

            m_owner.pos  = Util.Bezier3(m_targetPos, m_centerPos, m_startPos, m_currTime);

            if(m_currTime >= 1.0f)
            {
                m_owner.pos = m_startPos;

                m_startReturn = false;

                SetEnd();
            }
        }
    }
    public override void StartEffect()
    {
        m_endSkillAttributeEffect = false;

        m_return = false;

        if(m_ownerString == "Attacker")
        {
            m_owner = SkillManager.Instance.m_attacker;
        }
        else if(m_ownerString =="Defender")
        {
            m_owner = SkillManager.Instance.m_defender;
        }

        if(m_targetString == "Attacker")
        {
            m_target = SkillManager.Instance.m_attacker;
        }
        else if(m_targetString =="Defender")
        {
            m_target = SkillManager.Instance.m_defender;
        }

        m_startPos  = m_owner.pos;
        m_targetPos = m_target.pos;

        m_centerPos = (m_startPos + m_targetPos) * 0.5f;
        // The center height is the absolute Height value, not an offset from either end.
        m_centerPos.y = m_height;

        m_jumpTile = m_target.GetCurrTile();

        Vector3 attackerPos = m_owner.pos;
        attackerPos.y = 0.0f;
        Vector3 targetPos   = m_target.GetCurrTile().pos;
        targetPos.y = 0.0f;	

        m_target.GetCurrTile().CollectNearTile(m_nearTileList, true);
                
        // Example: an attacker at x 0 and a target tile at x 2 give dir1 along +x. A neighbour at
        // x 3 gives dir2 along -x, which is 180 degrees, and is accepted as the back tile. A
        // neighbour at z 1 beside the target gives 90 degrees and is skipped.
        Vector3 dir1 = targetPos - attackerPos;
        dir1.Normalize();
           
        Tile defenderBackTile = null;

        for ( int tileArrayIter = 0; tileArrayIter < m_nearTileList.Count; ++tileArrayIter )
        {
            Tile tile = m_nearTileList[tileArrayIter];

            if(!tile.CheckEnableMoveMapType()) continue;

            // The owner's own tile is never taken as the back tile.
            if(tile == m_owner.GetCurrTile()) continue;

            Vector3 dir2 = tile.pos;
            dir2.y = 0f;

            dir2 = targetPos - dir2;
            dir2.Normalize();

            double degree =  Util.GetDegreeBetweenTwoVectors(dir1, dir2, false);

            if(degree > 200.0d )                                continue;
            if(degree < 160.0d )                                continue;

            defenderBackTile = tile;	

            break;
        }

        // The back tile is used only for this test: a missing back tile, one held by another unit,
        // or a gigantic target all force a return.
        if(defenderBackTile == null || (defenderBackTile.GetUseUnit() != null && defenderBackTile.GetUseUnit() != m_owner) || (m_target.IsGigantic()))
        {
            m_return = true;
        }

        m_moveTarget = true;
    }
    public override void SetEnd()
    {
        m_currTime = 0f;
        m_endSkillAttributeEffect = true;

        m_startReturn = false;
        m_moveTarget = false;

        m_nearTileList.Clear();
    }
    /// <summary>
    /// Must follow StartEffect, which sets m_jumpTile. With m_return true, the tile registration
    /// stays unchanged.
    /// </summary>
    public override void FinalSetting()
    {
        if(!m_return)
        {
            m_owner.GetCurrTile().UseTile(null);
            m_owner.SetCurrTile(m_jumpTile);

            m_jumpTile.UseTile(m_owner);
        }
    }
}
