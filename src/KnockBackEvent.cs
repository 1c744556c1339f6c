/*
 * Pushes units one tile away from a reference unit, or bounces them in place when no tile is free.
 * StartEffect picks the pushed units by the Owner attribute and builds one KnockBackInfo for each
 * through SettingKnockBack, which also moves tile registration right away. UpateFrame then moves
 * all of them through Util.Bezier3 with one shared progress value. SetEnd clears the records once
 * progress reaches 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class KnockBackEvent : BasicSkillEvent
{
    public class KnockBackInfo
    {
        public Unit _owner;

        public Vector3 _startPos;
        public Vector3 _centerPos;
        public Vector3 _targetPos;

        public Tile _backTile;
    }
    
    float m_currTime;
    float m_frameTime;
    float m_height;

    string m_ownerString;

    List<KnockBackInfo> m_targetList = new List<KnockBackInfo>();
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
                    m_ownerString = attribute.Value;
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
                    m_height = float.Parse(attribute.Value);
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

        m_currTime += Time.deltaTime * m_frameTime;

        for(int i = 0; i < m_targetList.Count; ++i)
        {
            var data = m_targetList[i];

            data._owner.transform.position = Util.Bezier3(data._startPos, data._centerPos, data._targetPos, m_currTime);
        }

        if(m_currTime >= 1.0f)
        {
            for(int i = 0; i < m_targetList.Count; ++i)
            {
                var data = m_targetList[i];

                data._owner.transform.position = data._targetPos;
            }

            SetEnd();
        }
    }
    public override void StartEffect()        
    {
        List<Unit> targetList = SkillManager.Instance.GetTargetList();

        // Attacker mode pushes the attacker away from the defender, and Defender mode pushes every
        // unit in the target list away from the attacker. Any other Owner value adds nothing and
        // leaves the event ended.
        if(m_ownerString == "Attacker")
        {
            SettingKnockBack(SkillManager.Instance.m_defender, SkillManager.Instance.m_attacker);
        }
        else if(m_ownerString == "Defender")
        {
            for(int i = 0; i < targetList.Count; ++i)
            {
                SettingKnockBack(SkillManager.Instance.m_attacker, targetList[i]);
            }
        }
        
        if(m_targetList.Count != 0)
        {
            m_endSkillAttributeEffect = false;
        }
    }


    /// <summary>
    /// basis is the unit pushed away from, and its _moveTile gives the reference point; owner is
    /// the unit that moves.
    /// </summary>
    private void SettingKnockBack(Unit basis, Unit owner)
    {
        if(owner == null ) return;

        owner.CancelCasting();

        var info = new KnockBackInfo();
        info._owner = owner;

        info._startPos = owner.pos;

        Vector3 attackerPos = owner.pos;
        attackerPos.y = 0.0f;
        Vector3 targetPos   = basis._moveTile.pos;
        targetPos.y = 0.0f;	

        info._owner.GetCurrTile().CollectNearTile(m_nearTileList, true);
                
        // dir1 points from the basis toward the pushed unit, and dir2 points from a tile toward
        // the unit, so a tile on the far side from the basis gives about 180 degrees. Example: a
        // basis tile at x 0 and a unit at x 1 give dir1 along +x. A neighbour at x 2 gives dir2
        // along -x, which is 180 degrees, and is accepted.
        Vector3 dir1 = attackerPos - targetPos;
        dir1.Normalize();

        for ( int tileArrayIter = 0; tileArrayIter < m_nearTileList.Count; ++tileArrayIter )
        {
            Tile tile = m_nearTileList[tileArrayIter];

            Vector3 dir2 = tile.pos;
            dir2.y = 0f;

            dir2 = attackerPos - dir2;
            dir2.Normalize();

            if(dir1 == dir2) continue;

            double degree =  Util.GetDegreeBetweenTwoVectors(dir1, dir2, false);

            if(degree > 200.0d )                                continue;
            if(degree < 160.0d )                                continue;

            if(!tile.CheckEnableMoveMapType())                  continue;

            info._backTile = tile;	

            break;
        }

        // No back tile, an occupied one, or a gigantic unit gives an in-place hop: start, center
        // and target coincide except for the raised center.
        if(info._backTile == null || info._backTile.GetUseUnit() != null || (info._owner.IsGigantic()))
        {
            info._targetPos = info._startPos;
            info._centerPos = info._startPos;
        }
        else
        {
            info._targetPos = info._backTile.pos;
            info._centerPos = (info._startPos + info._targetPos) * 0.5f;

            // Tile registration moves here, before the motion plays and before the next pushed
            // unit is examined.
            info._owner.GetCurrTile().UseTile(null);
            info._owner.SetCurrTile(info._backTile);

            info._backTile.UseTile(info._owner);
        }

        info._centerPos.y = info._targetPos.y + m_height;

        // Cleared for each unit so that one unit's neighbours are not scanned again for the next.
        m_nearTileList.Clear();

        m_targetList.Add(info);	
    }

    public override void SetEnd()
    {
        m_endSkillAttributeEffect = true;

        m_targetList.Clear();

        m_currTime = 0.0f;

        m_nearTileList.Clear();
    }
}
