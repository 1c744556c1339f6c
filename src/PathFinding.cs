/*
 * Works out which grid tiles a unit can reach and hit this turn, lights them up, and draws the
 * route and skill area for a chosen target. SettingTile fills the reachable list by running a
 * best-first search to each candidate tile in a diamond around the unit, then derives skill-range,
 * valid-target, alert and sight overlays from it. The search is CheckPathFinding over shared open
 * and closed lists of pathInfo. ShowTrail, ShowMovingTrail, ShowSkillTrail, ShowAITrail and
 * CalcMoveTrail search again, link each route tile to its successor through pathChild, and pass
 * the trail to SetMoveTrail for orientation. Range -1 searches only expand into the reachable list
 * for a non-gigantic m_owner, so SettingTile must run first, and each search must be followed by
 * CompletePathFinding because the lists and the completion flag persist between calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PathFinding
{
    /// <summary>
    /// Two search flags; Reset sets both back to false, which is also the struct's default value.
    /// </summary>
    public struct PathFindingAttribute
    {
        public bool _ignoreWeight;
        public bool _dontPassFriendly;

        public void Reset()
        {
            _ignoreWeight = false;
            _dontPassFriendly = false;
        }
    }
    /// <summary>
    /// Unit whose reachable list is built; SettingTile sets it, and AddMyNearTile reads it to
    /// decide whether range -1 searches are confined to m_enableMoveTileList.
    /// </summary>
    private Unit m_owner;
	/// <summary>
	/// Standing tile of the current route: the destination for a move, the chosen firing position
	/// for a skill.
	/// </summary>
	private Tile m_movingTile;
    /// <summary>
    /// Tile the skill is aimed at; null when only moving.
    /// </summary>
    private Tile m_attackTile;
	/// <summary>
	/// Set when AddMyNearTile accepts the target or when NextPathFinding runs out of open nodes;
	/// only CompletePathFinding clears it.
	/// </summary>
	private bool m_serachComplete;
    /// <summary>
    /// True when ShowTrail treats the picked tile as a skill target rather than a move destination.
    /// </summary>
    private bool m_skillSizeInTarget;

    /// <summary>
    /// Scratch list for CollectTileListByRange results; it is cleared after each use because
    /// CollectTileListByRange appends and skips tiles already present.
    /// </summary>
    private List<Tile> m_tempList = new List<Tile>();
    /// <summary>
    /// Neighbours of the node being expanded, refilled on each AddMyNearTile call.
    /// </summary>
    private List<Tile> m_nearTileList = new List<Tile>();
    /// <summary>
    /// Tiles SettingTile found reachable within the move size; also the boundary for range -1
    /// searches.
    /// </summary>
    private List<Tile> m_enableMoveTileList = new List<Tile>();
    /// <summary>
    /// Union of the skill range shapes centred on each reachable tile for which IsFriendlyTile is
    /// false.
    /// </summary>
    private List<Tile> m_rangeSkillTileList = new List<Tile>();
    /// <summary>
    /// Area-of-effect tiles of the aimed skill, collected with the standing tile as direction
    /// reference.
    /// </summary>
    private List<Tile> m_skillSizeList = new List<Tile>();
    /// <summary>
    /// Route tiles ordered from the destination back to the start tile; SetMoveTrail relies on that
    /// order.
    /// </summary>
    private List<Tile> m_movingTrailList = new List<Tile>();
    /// <summary>
    /// Tiles inside an alert AI's range and, in the next list, a sight AI's range; kept so the next
    /// SettingTile can switch those overlays off before redrawing.
    /// </summary>
    private List<Tile> m_alertTileList = new List<Tile>();
    private List<Tile> m_sightTileList = new List<Tile>();
	/// <summary>
	/// Range tiles that hold a valid target for the current skill.
	/// </summary>
	private List<Tile> m_enableSkillTileList = new List<Tile>();
    /// <summary>
    /// Search frontier; AddMyNearTile sorts it with pathInfoCompare, and NextPathFinding always
    /// expands the node at index 0.
    /// </summary>
    private List<pathInfo> m_openTileList = new List<pathInfo>();
    /// <summary>
    /// Nodes whose expansion added no new tiles; a tile held in either list is never queued again
    /// in the same search.
    /// </summary>
    private List<pathInfo> m_closeTileList = new List<pathInfo>();
    
	public PathFinding()
	{
	}

	public void Init()
	{
	}

	public void Release()
	{
	}

    /// <summary>
    /// Wraps a plain radius into a rhomboidal TileSize with x and z both equal to size, so the
    /// result is a diamond of tiles around currTile.
    /// </summary>
    public void CollectTileListByRange(List<Tile> list, Tile currTile, Tile ownerTile, int size)
    {
        TileSize tileSizeTemp = new TileSize();
        tileSizeTemp.x = size;
        tileSizeTemp.z = size;
        tileSizeTemp.sizeIndex = TileSizeIndex.Rhomboidal;

        CollectTileListByRange(list, currTile, ownerTile, tileSizeTemp);
    }
    /// <summary>
    /// Appends the tiles of the shape chosen by size.sizeIndex around currTile, skipping positions
    /// where GetTile or GetDirectionTile yields nothing and tiles the list already holds, except
    /// currTile in the directional shapes. The list is never cleared here, so its existing contents
    /// act as a filter. Directional shapes use ownerTile as the reference for GetDirectionTile.
    /// </summary>
    public void CollectTileListByRange(List<Tile> list, Tile currTile, Tile ownerTile, TileSize size)
    {
		// A null centre only logs and adds nothing.
		if (currTile == null)
        {
            Debug.Log(string.Format("CollectTileListByRange!! currTile is null!!!"));
			return;
        }

        Tile tempTile = null;
        Tile outerTile = null;
    
        switch (size.sizeIndex)
        {
        // Plus-shaped cross: size.x tiles each way along the vertical index and size.z along the
        // horizontal; the centre is met by both loops but added once. With x = z = 1 this gives 5
        // tiles.
        case TileSizeIndex.None:
            for (int i = (int)-size.x; i <= (int)size.x; ++i)
            {
                Tile tile = TileManager.Instance.GetTile(currTile.verticalIndex + i, currTile.horizonIndex);
                if (tile == null)
                    continue;

                if (list.Contains(tile))
                    continue;

				list.Add(tile);
            }
            for (int i = (int)-size.z; i <= (int)size.z; ++i)
            {
                Tile tile = TileManager.Instance.GetTile(currTile.verticalIndex, currTile.horizonIndex + i);
                if (tile == null)
                    continue;

                if (list.Contains(tile))
                    continue;

				list.Add(tile);
            }
            break;
        // Filled rectangle of (2x+1) by (2z+1) tiles; x = 1, z = 2 gives up to 15.
        case TileSizeIndex.Quadrangle:
            for (int i = (int)-size.x; i <= (int)size.x; ++i)
            {
                for (int j = (int)-size.z; j <= (int)size.z; ++j)
                {
                    Tile tile = TileManager.Instance.GetTile(currTile.verticalIndex + i, currTile.horizonIndex + j);
                    if (tile == null)
                        continue;
    
                    if (list.Contains(tile))
                        continue;
    
					list.Add(tile);
                }
            }
            break;
        // Diamond of radius L from GetLongestSize. Row i = 0 covers offsets -L..L, and each row i
        // > 0 adds the mirrored pair (v+i, h+j) and (v-i, h-j) with |j| <= L - i, so each tile
        // with |dv| + |dh| <= L is visited once. L = 2 gives 5 + 2·3 + 2·1 = 13 tiles.
        case TileSizeIndex.Rhomboidal:
            int longestIndex = size.GetLongestSize();
            for (int i = 0; i <= longestIndex; ++i)
            {
                for (int j = -longestIndex + i; j <= longestIndex - i; ++j)
                {
                    if (i == 0)
                    {
                        Tile tile = TileManager.Instance.GetTile(currTile.verticalIndex, currTile.horizonIndex + j);
                        if (tile == null)
                            continue;
    
                        if (list.Contains(tile))
                            continue;

                        list.Add(tile);
                    }
                    else
                    {
                        Tile tileX = TileManager.Instance.GetTile(currTile.verticalIndex + i, currTile.horizonIndex + j);
                        Tile tileM = TileManager.Instance.GetTile(currTile.verticalIndex - i, currTile.horizonIndex - j);
                        if (tileX && !list.Contains(tileX))
							list.Add(tileX);

                        if (tileM && !list.Contains(tileM))
							list.Add(tileM);
                    }
                }
            }
			break;
        // Ray from currTile: the first step is GetDirectionTile(ownerTile, 180), and each later
        // step is taken from the tile just reached, relative to the one before it, again with 180.
        // That gives up to size.z tiles beyond currTile, ending early where no tile is returned.
        // Without ownerTile nothing is added, not even currTile.
        case TileSizeIndex.HalfLine:
            if (ownerTile == null)
                return;

			list.Add(currTile);

            if (size.z >= 1)
            {
                tempTile = currTile;
                outerTile = currTile.GetDirectionTile(ownerTile, 180);
                if (outerTile && !list.Contains(outerTile))
                    list.Add(outerTile);

                if (outerTile != null)
                {
                    // Starts at 2 because the first step was taken above; tempTile and outerTile
                    // slide one tile along the ray on each pass.
                    for (int i = 2; i <= size.z; ++i)
                    {
                        Tile tempOuterTile = outerTile.GetDirectionTile(tempTile, 180);
                        if (tempOuterTile && !list.Contains(tempOuterTile))
                            list.Add(tempOuterTile);
                        tempTile = outerTile;
                        outerTile = tempOuterTile;
                        if (outerTile == null)
                            break;
                    }
                }
            }

			break;
        // Cross centred on currTile and oriented by ownerTile: arms at 90 and 270 of up to size.x
        // tiles each, then, when size.z >= 1, arms at 180 and 0 whose extension loops are also
        // bounded by size.x.
        case TileSizeIndex.Line:

			list.Add(currTile);

            if (size.x >= 1)
            {
                tempTile = currTile;
                outerTile = currTile.GetDirectionTile(ownerTile, 90);
                if (outerTile && !list.Contains(outerTile))
                    list.Add(outerTile);
    
                if (outerTile != null)
                {
                    for (int i = 2; i <= size.x; ++i)
                    {
                        Tile tempOuterTile = outerTile.GetDirectionTile(tempTile, 180);
                        if (tempOuterTile && !list.Contains(tempOuterTile))
                            list.Add(tempOuterTile);
                        tempTile = outerTile;
                        outerTile = tempOuterTile;
                        if (outerTile == null)
                            break;
                    }
                }
    
                tempTile = currTile;
                outerTile = currTile.GetDirectionTile(ownerTile, 270);
                if (outerTile && !list.Contains(outerTile))
                    list.Add(outerTile);
    
                if (outerTile != null)
                {
                    for (int i = 2; i <= size.x; ++i)
                    {
                        Tile tempOuterTile = outerTile.GetDirectionTile(tempTile, 180);
                        if (tempOuterTile && !list.Contains(tempOuterTile))
                            list.Add(tempOuterTile);
                        tempTile = outerTile;
                        outerTile = tempOuterTile;
                        if (outerTile == null)
                            break;
                    }
                }
            }

            if (size.z >= 1)
            {
                tempTile = currTile;
                outerTile = currTile.GetDirectionTile(ownerTile, 180);
                if (outerTile && !list.Contains(outerTile))
                    list.Add(outerTile);
    
                if (outerTile != null)
                {
                    for (int i = 2; i <= size.x; ++i)
                    {
                        Tile tempOuterTile = outerTile.GetDirectionTile(tempTile, 180);
                        if (tempOuterTile && !list.Contains(tempOuterTile))
                            list.Add(tempOuterTile);
                        tempTile = outerTile;
                        outerTile = tempOuterTile;
                        if (outerTile == null)
                            break;
                    }
                }
    
                tempTile = currTile;
                outerTile = currTile.GetDirectionTile(ownerTile, 0);
                if (outerTile && !list.Contains(outerTile))
                    list.Add(outerTile);
    
                if (outerTile != null)
                {
                    for (int i = 2; i <= size.x; ++i)
                    {
                        Tile tempOuterTile = outerTile.GetDirectionTile(tempTile, 180);
                        if (tempOuterTile && !list.Contains(tempOuterTile))
                            list.Add(tempOuterTile);
                        tempTile = outerTile;
                        outerTile = tempOuterTile;
                        if (outerTile == null)
                            break;
                    }
                }
            }

			break;
        // Rectangle grown from a spine. First comes a ray of up to size.z tiles at 180 from
        // currTile, as in HalfLine, also recorded in subList. Then each spine tile gets arms of up
        // to size.x tiles at 90 and 270 relative to ownerTile. On open ground x = 1, z = 2 gives 3
        // spine tiles × 3 = 9 tiles.
        case TileSizeIndex.Box:
            if (ownerTile == null)
                return;

            // Apart from currTile, only tiles newly added to list join the spine, so a spine tile
            // the caller already held is not widened.
            List<Tile> subList = new List<Tile>();
            list.Add(currTile);
            subList.Add(currTile);
			
            if (size.z >= 1)
            {
                tempTile = currTile;
                outerTile = currTile.GetDirectionTile(ownerTile, 180);
                if (outerTile && !list.Contains(outerTile))
                {
                    list.Add(outerTile);
                    subList.Add(outerTile);
                }

                if (outerTile != null)
                {
                    for (int i = 2; i <= size.z; ++i)
                    {
                        Tile tempOuterTile = outerTile.GetDirectionTile(tempTile, 180);
                        if (tempOuterTile && !list.Contains(tempOuterTile))
                        {
                            list.Add(tempOuterTile);
                            subList.Add(tempOuterTile);
                        }
                        tempTile = outerTile;
                        outerTile = tempOuterTile;
                        if (outerTile == null)
                            break;
                    }
                }
            }

            for (int i = 0; i < subList.Count; ++i)
            {
                if (size.x >= 1)
                {
                    tempTile = subList[i];
                    outerTile = subList[i].GetDirectionTile(ownerTile, 90);
                    if (outerTile && !list.Contains(outerTile))
                        list.Add(outerTile);
    
                    if (outerTile != null)
                    {
                        for (int j = 2; j <= size.x; ++j)
                        {
                            Tile tempOuterTile = outerTile.GetDirectionTile(tempTile, 180);
                            if (tempOuterTile && !list.Contains(tempOuterTile))
                                list.Add(tempOuterTile);
                            tempTile = outerTile;
                            outerTile = tempOuterTile;
                            if (outerTile == null)
                                break;
                        }
                    }
    
                    tempTile = subList[i];
                    outerTile = subList[i].GetDirectionTile(ownerTile, 270);
                    if (outerTile && !list.Contains(outerTile))
                        list.Add(outerTile);
    
                    if (outerTile != null)
                    {
                        for (int j = 2; j <= size.x; ++j)
                        {
                            Tile tempOuterTile = outerTile.GetDirectionTile(tempTile, 180);
                            if (tempOuterTile && !list.Contains(tempOuterTile))
                                list.Add(tempOuterTile);
                            tempTile = outerTile;
                            outerTile = tempOuterTile;
                            if (outerTile == null)
                                break;
                        }
                    }
                }
            }
            subList.Clear();
			break;
        }
    }

	/// <summary>
	/// Clears the shared search state. It is needed between searches because AddOpenList refuses
	/// any tile already in the open or closed list, and CheckPathFinding returns early while the
	/// flag is still set.
	/// </summary>
	public void CompletePathFinding()
	{
		m_closeTileList.Clear();
		m_openTileList.Clear();

		m_serachComplete = false;
	}

	/// <summary>
	/// Searches from currTile toward targetTile and returns the end node of the route, whose
	/// _parentInfo chain leads back to a root node holding currTile. The root is never queued; its
	/// neighbours are expanded first. Null comes back when targetTile is null, when no neighbour of
	/// the start is accepted, or when NextPathFinding hits the depth limit. A range of -1 means no
	/// depth limit.
	/// </summary>
	public pathInfo CheckPathFinding(Unit owner, Tile currTile, Tile targetTile, int range, bool ignoreWeight = false)
	{
		if (targetTile == null)
		{
			Debug.Log("CheckPathFinding targetTile is null");
			return null;
		}

        pathInfo openInfo = new pathInfo();
		openInfo._currTile = currTile;
		openInfo._destParent = 0.0f;
		openInfo._destTarget = targetTile.CalcDest(currTile);
		openInfo._deapth = 0;

		// Start equals target: the root alone is the route, with no parent.
		if (currTile == targetTile)
			return openInfo;

        AddMyNearTile(owner, openInfo, targetTile, range, ignoreWeight);
		if (m_openTileList.Count == 0)
			return null;
		
		// Target was a direct neighbour: AddMyNearTile returned before sorting, so the target's
		// node is the last one appended.
		if (m_serachComplete == true)
			return m_openTileList[m_openTileList.Count - 1];

		// On success the last open node is either the target node appended just before the flag
		// was set, or the single closed node NextPathFinding moved back when the frontier ran out.
		bool bSucceed = NextPathFinding(owner, openInfo, targetTile, range, ignoreWeight);
        if (bSucceed == true)
            return m_openTileList[m_openTileList.Count - 1];

		return null;
	}

	/// <summary>
	/// Best-first loop over the open list. A node leaves the open list only when expanding it adds
	/// nothing new. A node that did add neighbours stays, and is moved to the closed list the next
	/// time it reaches the front.
	/// </summary>
	private bool NextPathFinding(Unit owner, pathInfo parentInfo, Tile targetTile, int range, bool ignoreWeight)
	{
		while (true)
		{
			// Frontier exhausted without reaching the target: the closed node that
			// pathInfoNoPathCompare puts first becomes the only open entry, so the caller gets a
			// route to that tile instead. The closed list is not empty here, because nodes leave
			// the open list only by being closed.
			if (m_openTileList.Count == 0)
			{
				m_closeTileList.Sort(new pathInfoNoPathCompare());
				if (m_closeTileList.Count != 0)
					m_openTileList.Add(m_closeTileList[0]);

				m_serachComplete = true;
				return true;
			}

			pathInfo openInfo = m_openTileList[0];
            // The limit is checked on the node about to be expanded, and it stops the whole search
            // even if other open nodes are shallower. A child can still pass it: with range 3, a
            // depth-2 node stepping onto a weight-2 target yields depth 4 and succeeds.
            if (openInfo._deapth >= range && range != -1)
                return false;

            int OpenCount = AddMyNearTile(owner, openInfo, targetTile, range, ignoreWeight);
			if (OpenCount == 0)
			{
				// Tested first because AddMyNearTile also returns 0 when it has just accepted the
				// target.
				if (m_serachComplete == true)
					return true;

				m_closeTileList.Add(openInfo);
				m_openTileList.Remove(openInfo);
            }
		}
	}

    /// <summary>
    /// Expands parentInfo: tries each neighbour from CollectNearTile and returns how many became
    /// open nodes. It returns 0 at once when the target is accepted, skipping the sort so the
    /// target stays at the end of the open list for CheckPathFinding to read.
    /// </summary>
    private int AddMyNearTile(Unit owner, pathInfo parentInfo, Tile targetTile, int range, bool ignoreWeight)
    {
        int openCount = 0;

        m_nearTileList.Clear();
		parentInfo._currTile.CollectNearTile(m_nearTileList, false);
        for (int i = 0; i < m_nearTileList.Count; ++i)
        {
            // A negative range, the -1 used for trails, confines a non-gigantic m_owner to tiles
            // SettingTile found reachable; this reads m_owner, not the owner argument.
            if (range < 0 && m_owner.IsGigantic() == false && m_enableMoveTileList.Contains(m_nearTileList[i]) == false)
                continue;

            if (AddOpenList(owner, m_nearTileList[i], parentInfo, targetTile, range, ignoreWeight))
            {
                openCount += 1;
                if (m_nearTileList[i] == targetTile)
                {
                    m_serachComplete = true;
                    return 0;
                }
            }
        }
        m_openTileList.Sort(new pathInfoCompare());
        return openCount;
    }

	/// <summary>
	/// Creates an open node for currTile under parentInfo. The tile is refused if its map type is
	/// not walkable, if its tileLevel differs from the parent's by 2 or more (3 to 4 passes, 3 to 5
	/// does not), or if it already sits in the open or closed list. The first node made for a tile
	/// is kept, even if a cheaper parent turns up later.
	/// </summary>
	private bool AddOpenList(Unit owner, Tile currTile, pathInfo parentInfo, Tile targetTile, int range, bool ignoreWeight)
	{
        if (currTile.CheckEnableMoveMapType() == false)
            return false;

        int tileLevelDiff = currTile.tileLevel - parentInfo._currTile.tileLevel;
        if (tileLevelDiff >= 2 || tileLevelDiff <= -2)
            return false;

        for (int i = 0; i < m_openTileList.Count; ++i)
        {
            pathInfo queuedInfo = (pathInfo)m_openTileList[i];
            if (queuedInfo._currTile == currTile)
                return false;
        }

        for (int i = 0; i < m_closeTileList.Count; ++i)
        {
            pathInfo closeInfo = (pathInfo)m_closeTileList[i];
            if (closeInfo._currTile == currTile)
                return false;
        }

        // Step weight. When the owner's _pathFinding switch is on, every step weighs 1 and enemy
        // tiles are allowed. Otherwise enemy tiles are refused, and only with a positive range do
        // IsUnitWeight tiles weigh 999999 (unless ignoreWeight) and IsTerrainWeight tiles 2. With
        // range -1 every step weighs 1.
        int weight = 1;
        if (owner._statusSwitch._pathFinding == false)
        {
            if (currTile.IsEnemyTile() == true)
                return false;

            if (currTile.IsUnitWeight() == true && range > 0 && ignoreWeight == false)
                weight = 999999;
            else if (currTile.IsTerrainWeight() == true && range > 0)
                weight = 2;
        }

		pathInfo openInfo = new pathInfo();
		openInfo._currTile = currTile;
		openInfo._parentInfo = parentInfo;
		// Cost so far is the parent's plus the step distance times the weight, and depth grows by
		// the weight. A parent at _destParent 3 and depth 2, stepping a CalcDest of 1 onto a
		// weight-2 tile, gives 5 and 4. _totalDest adds the CalcDest estimate to the target.
		openInfo._destParent = (currTile.CalcDest(parentInfo._currTile) * weight) + openInfo._parentInfo._destParent;
		openInfo._destTarget = targetTile.CalcDest(currTile);
		openInfo._totalDest = openInfo._destParent + openInfo._destTarget;
		openInfo._deapth = parentInfo._deapth + (1* weight);

		m_openTileList.Add(openInfo);

		return true;
	}

	/// <summary>
	/// Set by ShowMovingTrail, ShowSkillTrail and ShowAITrail; cleared by ResetTrail.
	/// </summary>
	public Tile GetMovingTile()
	{
		return m_movingTile;
	}

    public Tile GetAttackTile()
    {
        return m_attackTile;
    }

    /// <summary>
    /// Rebuilds every range overlay for owner standing on currTile. That means the tiles reachable
    /// within moveSize, the skill range and valid targets of currSkillInfo measured with rangeSize,
    /// and the alert and sight zones of AI units. Earlier overlays are removed first by Reset and
    /// ResetTrail.
    /// </summary>
    public void SettingTile(Unit owner, Tile currTile, int moveSize, TileSize rangeSize, SkillInfo currSkillInfo)
    {
        m_owner = owner;

        Reset();
        ResetTrail();

        // Candidates are the diamond of radius moveSize. Each one that passes the map, enemy and
        // gigantic checks gets its own search capped at depth moveSize.
        CollectTileListByRange(m_tempList, currTile, null, moveSize);
        for (int i = 0; i < m_tempList.Count; ++i)
        {
            Tile currTileTemp = m_tempList[i];
            if (currTileTemp.CheckEnableMoveMapType() == false)
                continue;

            if (currTileTemp.IsEnemyTile())
                continue;

            if (owner.IsGigantic() && currTileTemp.IsEnableMoveGigantic() == false)
                continue;

            // Non-null also when the search ran out of open nodes before the depth limit, and for
            // currTile itself, whose search returns the root at once. CompletePathFinding runs
            // after each candidate so the next search starts empty.
            if (CheckPathFinding(owner, currTile, currTileTemp, moveSize) != null)
            {
                m_enableMoveTileList.Add(currTileTemp);
            }

            CompletePathFinding();
        }
        m_tempList.Clear();

        // Skill range is collected from each reachable tile for which IsFriendlyTile is false.
        // ownerTile is null, so a HalfLine or Box rangeSize adds nothing here.
        if (currSkillInfo != null)
        {
            for (int i = 0; i < m_enableMoveTileList.Count; ++i)
            {
                Tile skillCenterTile = m_enableMoveTileList[i];
                if (skillCenterTile.IsFriendlyTile())
                    continue;

                CollectTileListByRange(m_tempList, skillCenterTile, null, rangeSize);
                for (int j = 0; j < m_tempList.Count; ++j)
                {
                    Tile currTileTemp = m_tempList[j];
                    if (currTileTemp == null)
                        continue;

                    if (m_rangeSkillTileList.Contains(currTileTemp) == true)
                        continue;

                    currTileTemp.VisualSkillRange(true);
                    m_rangeSkillTileList.Add(currTileTemp);
                }
                m_tempList.Clear();
            }
        }

        // Runs after the skill range, so overlapping reachable tiles switch from the range
        // highlight to the move highlight.
        for (int i = 0; i < m_enableMoveTileList.Count; ++i)
        {
            Tile tile = m_enableMoveTileList[i];
            if (tile == null)
                continue;

            if (tile.IsFriendlyTile())
                continue;

            tile.VisualSkillRange(false);
            tile.VisualEnableMove(true);
        }
        m_tempList.Clear();

        if (currSkillInfo != null)
        {
            // Picks valid targets from the range tiles. With _connectionTurn 0, an enemy skill
            // needs an enemy tile without a restrained unit while restraint is enabled. Other
            // skills need a friendly or turn-unit tile. RecoveryHp skips units at _currHpPercent
            // 0.8 or more (0.85 skipped, 0.75 kept), RecoveryMp those at 0.5 MP or more, and
            // Purification those where IsEnablePurification is false. With any other
            // _connectionTurn, every range tile counts.
            for (int i = 0; i < m_rangeSkillTileList.Count; ++i)
            {
                Tile skillTile = m_rangeSkillTileList[i];
                if (currSkillInfo.GetSkillLevelData()._connectionTurn == 0)
                {
                    if (currSkillInfo.IsTargetIsEnemy())
                    {
                        if (skillTile.IsEnemyTile() == false)
                            continue;

                        if (skillTile.GetUseUnit() && skillTile.GetUseUnit().IsRestraint() && ObjectManager.Instance.IsEnableRestraint())
                            continue;
                    }
                    else
                    {
                        if (skillTile.IsFriendlyTile() == false && skillTile.IsTurnUnitTile() == false)
                            continue;

                        if (currSkillInfo.GetSkillScript()._skillActionType == SkillActionType.RecoveryHp && skillTile.GetUseUnit().unitStatus._currHpPercent >= 0.8f)
                            continue;

                        if (currSkillInfo.GetSkillScript()._skillActionType == SkillActionType.RecoveryMp && skillTile.GetUseUnit().unitStatus._currMpPercent >= 0.5f)
                            continue;

                        if (currSkillInfo.GetSkillScript()._skillActionType == SkillActionType.Purification && skillTile.GetUseUnit().unitStatus.IsEnablePurification() == false)
                            continue;
                    }
                }

                if (m_enableSkillTileList.Contains(skillTile) == false)
					m_enableSkillTileList.Add(skillTile);
            }
        }

		// When currSkillInfo is null this list is still empty from Reset, so nothing is lit.
		for (int i = 0; i < m_enableSkillTileList.Count; ++i)
        {
			Tile visualTile = m_enableSkillTileList[i];
            visualTile.VisualEnableAttack(true, currSkillInfo);
        }

        // Previous alert and sight overlays are switched off before being rebuilt from the current
        // unit positions.
        for (int i = 0; i < m_alertTileList.Count; ++i)
        {
            Tile tTile = m_alertTileList[i];
			tTile.VisualAlertRange(false);
        }
        m_alertTileList.Clear();
    
        for (int i = 0; i < m_sightTileList.Count; ++i)
        {
            Tile tTile = m_sightTileList[i];
            tTile.VisualSightRange(false);
        }
        m_sightTileList.Clear();

        List<Unit> targetUnit = ObjectManager.Instance.GetUnitList();
        for (int i = 0; i < targetUnit.Count; ++i)
        {
            BaseAI tempAI = targetUnit[i].GetAi();
			if (tempAI == null)
				continue;

			// An AI that reports as alert is drawn only as alert, even if it is also a sight AI.
			// Each zone is a diamond of its range limited to walkable map types, and shared tiles
			// are recorded once.
			if (tempAI.IsAlertAI())
            {
                AlertAI _alertAI = (AlertAI)tempAI;
                int alertRange = _alertAI.GetAlertRange();
                CollectTileListByRange(m_tempList, targetUnit[i].GetCurrTile(), null, alertRange);
                for (int j = 0; j < m_tempList.Count; ++j)
                {
                    if (m_tempList[j].CheckEnableMoveMapType() == false)
                        continue;

                    if (m_alertTileList.Contains(m_tempList[j]))
                        continue;

                    m_tempList[j].VisualAlertRange(true);
                    m_alertTileList.Add(m_tempList[j]);
                }
            }
            else if (tempAI.IsSightAI())
            { 
                SightAI _sightAI = (SightAI)tempAI;
                int sightRange = _sightAI.GetSightRange();
                CollectTileListByRange(m_tempList, targetUnit[i].GetCurrTile(), null, sightRange);
                for (int j = 0; j < m_tempList.Count; ++j)
                {
                    if (m_tempList[j].CheckEnableMoveMapType() == false)
                        continue;

                    if (m_sightTileList.Contains(m_tempList[j]))
                        continue;

                    m_tempList[j].VisualSightRange(true);
                    m_sightTileList.Add(m_tempList[j]);
                }
            }

            // Cleared per unit because CollectTileListByRange appends and would otherwise skip
            // tiles already collected for an earlier unit.
            m_tempList.Clear();
        }
    }

    /// <summary>
    /// Decides whether targetTile is a skill target, then draws either the move route or the skill
    /// route. Returns false when the tile lies outside the reachable list or, for a skill, outside
    /// the skill range.
    /// </summary>
    public bool ShowTrail(Unit owner, Tile currTile, Tile targetTile, SkillInfo currSkillInfo)
    {
        ResetTrail();

        if (currSkillInfo == null)
        {
			m_skillSizeInTarget = false;
        }
        else
        {
			// Ally-type skills accept friendly or turn-unit tiles, enemy skills accept enemy
			// tiles, and skills where IsEnableClickTile is true accept any tile. Otherwise the
			// tile is treated as a move destination, even with a skill selected.
			if (currSkillInfo.IsTargetIsEnemy() == false)
			{
				if (targetTile.IsFriendlyTile() ||
					targetTile.IsTurnUnitTile() ||
					currSkillInfo.IsEnableClickTile())
				{
					m_skillSizeInTarget = true;
				}
			}
			else
			{
				if (targetTile.IsEnemyTile() ||
					currSkillInfo.IsEnableClickTile())
				{
					m_skillSizeInTarget = true;
				}
			}
        }

		if (m_skillSizeInTarget == false)
        {
			if (m_enableMoveTileList.Contains(targetTile) == false)
				return false;

			// -1 keeps the route inside the reachable list.
			return ShowMovingTrail(owner, currTile, targetTile, -1);
        }
		else
		{
			if (m_rangeSkillTileList.Contains(targetTile) == false)
				return false;

			return ShowSkillTrail(owner, currTile, targetTile, currSkillInfo);
		}
    }

	/// <summary>
	/// Draws the route from currTile to targetTile. The parent chain of the search result is walked
	/// back to currTile, adding each tile to m_movingTrailList with the destination first. Each
	/// parent's pathChild is set to its child, so from currTile the links lead step by step to the
	/// destination. Returns true whenever the early checks pass, even if no route was found.
	/// </summary>
	public bool ShowMovingTrail(Unit owner, Tile currTile, Tile targetTile, int range)
	{
		if (targetTile == null)
            return false;

        // Fails when CheckNearTileForMove gives null for currTile; friendly tiles and currTile
        // itself are refused too.
        if (targetTile.CheckNearTileForMove(currTile) == null)
            return false;

        if (targetTile.IsFriendlyTile() || targetTile == currTile)
            return false;

        pathInfo pathInfo = CheckPathFinding(owner, currTile, targetTile, -1);
        if (pathInfo != null)
        {
            m_movingTrailList.Add(pathInfo._currTile);

            if (pathInfo._parentInfo != null)
            {
                pathInfo._parentInfo._currTile.pathChild = pathInfo._currTile;
                pathInfo parentInfo = pathInfo._parentInfo;
                while (true)
                {
                    m_movingTrailList.Add(parentInfo._currTile);
                    // Stops at the first node holding currTile; the root holds it, so the walk
                    // never steps past the root.
                    if (parentInfo._currTile == currTile)
                        break;

                    parentInfo._parentInfo._currTile.pathChild = parentInfo._currTile;
                    parentInfo = parentInfo._parentInfo;
                }
            }

            SetMoveTrail();
            m_movingTile = targetTile;
        }
        CompletePathFinding();
        return true;
	}

    /// <summary>
    /// Draws a skill aim at targetTile. It picks a standing tile among the reachable tiles inside
    /// the skill's range shape centred on targetTile, routes the unit there, and shows the area of
    /// effect and the aim line.
    /// </summary>
    public bool ShowSkillTrail(Unit owner, Tile currTile, Tile targetTile, SkillInfo currSkillInfo)
    {
		List<Tile> movingTileList = new List<Tile>();
        List<Tile> tempTileList = new List<Tile>();

		// The range shape comes from m_owner's status for the skill's slot; candidates must be
		// reachable and be neither enemy nor friendly tiles.
		CollectTileListByRange(tempTileList, targetTile, null, m_owner.unitStatus.GetRangeSize(currSkillInfo.GetSlotIndex()));
		for (int i = 0; i < tempTileList.Count; ++i)
		{
			Tile subTile = tempTileList[i];
			if (m_enableMoveTileList.Contains(subTile) == false)
				continue;
			
			if (subTile.IsEnemyTile())
				continue;

			if (subTile.IsFriendlyTile())
				continue;

			movingTileList.Add(subTile);
		}

		tempTileList.Clear();
		tempTileList = null;

		m_movingTile = null;
		// A turn-unit tile wins outright. Otherwise the candidate nearest currTile in world
		// distance is kept, with ties going to the earlier one. Candidates at 2.0 then 1.5 from
		// currTile leave the 1.5 tile.
		for (int i = 0; i < movingTileList.Count; ++i)
		{
			Tile subTile = movingTileList[i];
			if (subTile.IsTurnUnitTile())
			{
				m_movingTile = subTile;
				break;
			}

			if (m_movingTile == null)
			{
				m_movingTile = subTile;
			}
			else
			{
                float Distance1 = Vector3.Distance(currTile.pos, subTile.pos);
                float Distance2 = Vector3.Distance(currTile.pos, m_movingTile.pos);
                if (Distance1 < Distance2)
				{
					m_movingTile = subTile;
				}
			}
		}

		movingTileList.Clear();
		movingTileList = null;

		if (m_movingTile == null)
			return false;

		m_attackTile = targetTile;

		// ShowMovingTrail searches again and draws nothing when the standing tile is currTile.
		ShowMovingTrail(owner, currTile, m_movingTile, -1);
		// The area of effect uses the standing tile as ownerTile, so directional shapes are
		// oriented from the firing position.
		CollectTileListByRange(m_skillSizeList, targetTile, m_movingTile, currSkillInfo.GetSkillLevelData()._radiusSize);
        LineEffect line = BattleScene.Instance.GetLineEffect();
        if (line != null)
        {
            line.Show(true, currSkillInfo);
            line.SetStart(m_movingTile.pos);
            line.ProcessLine(targetTile.pos);
        }

        // Range and move highlights are relit in full, friendly tiles included; then the route
        // pieces are set again and the area of effect lit.
        for (int i = 0; i < m_rangeSkillTileList.Count; ++i)
		{
            Tile tile = m_rangeSkillTileList[i];
            tile.VisualSkillRange(true);
		}

        for (int i = 0; i < m_enableMoveTileList.Count; ++i)
		{
            Tile tile = m_enableMoveTileList[i];
            tile.VisualEnableMove(true);
		}

		SetMoveTrail();
		for (int i = 0; i < m_skillSizeList.Count; ++i)
		{
			Tile attackTile = m_skillSizeList[i];
			attackTile.VisualSkillSize(true, currSkillInfo);
        }

		CompletePathFinding();
		return true;
    }

	/// <summary>
	/// Shows a route and skill aim supplied directly by the caller, with no target checks.
	/// m_movingTile and m_attackTile are set whether or not a route was found. The line effect
	/// reads moveTile's position, so moveTile must not be null when skillTile is given.
	/// </summary>
	public void ShowAITrail(Unit owner, Tile currTile, Tile moveTile, Tile skillTile, SkillInfo currSkillInfo)
	{
        ResetTrail();
        if (skillTile != null && currSkillInfo != null)
        { 
		    CollectTileListByRange(m_skillSizeList, skillTile, moveTile, currSkillInfo.GetSkillLevelData()._radiusSize);
        }

		if (currTile != moveTile)
		{
			pathInfo pathInfo = CheckPathFinding(owner, currTile, moveTile, -1);
			if (pathInfo != null)
            {
                m_movingTrailList.Add(pathInfo._currTile);

                if (pathInfo._parentInfo != null)
                {
					pathInfo._parentInfo._currTile.pathChild = pathInfo._currTile;
					pathInfo parentInfo = pathInfo._parentInfo;
					while (true)
                    {
						m_movingTrailList.Add(parentInfo._currTile);
						if (parentInfo._currTile == currTile)
								break;

						// Extra stop if the chain ends without meeting currTile.
						if (parentInfo._parentInfo == null)
							break;

						parentInfo._parentInfo._currTile.pathChild = parentInfo._currTile;
						parentInfo = parentInfo._parentInfo;
                    }
                }
                SetMoveTrail();
			}
		}
        m_movingTile = moveTile;
		m_attackTile = skillTile;

		if (m_attackTile == null)
        {
            CompletePathFinding();
            return;
        }

        LineEffect line = BattleScene.Instance.GetLineEffect();
        if (line != null)
        {
            line.Show(true, currSkillInfo);
            line.SetStart(m_movingTile.pos);
			line.ProcessLine(m_attackTile.pos);
        }

		for (int i = 0; i < m_skillSizeList.Count; ++i)
		{
            Tile tile = m_skillSizeList[i];
            tile.VisualSkillSize(true, currSkillInfo);
		}
		CompletePathFinding();
	}

    /// <summary>
    /// Builds the route and pathChild links to moveTile without drawing them. Range 999 lifts the
    /// reachable-list restriction. ignoreWeight removes the 999999 penalty on IsUnitWeight tiles,
    /// while IsTerrainWeight tiles still weigh 2.
    /// </summary>
    public void CalcMoveTrail(Unit owner, Tile currTile, Tile moveTile)
    {
        ResetTrail();
        pathInfo pathInfo = CheckPathFinding(owner, currTile, moveTile, 999, true);
        if (pathInfo != null)
        {
            m_movingTrailList.Add(pathInfo._currTile);

            if (pathInfo._parentInfo != null)
            {
                pathInfo._parentInfo._currTile.pathChild = pathInfo._currTile;
                pathInfo parentInfo = pathInfo._parentInfo;
                while (true)
                {
                    m_movingTrailList.Add(parentInfo._currTile);
                    if (parentInfo._currTile == currTile)
                        break;

                    if (parentInfo._parentInfo == null)
                        break;

                    parentInfo._parentInfo._currTile.pathChild = parentInfo._currTile;
                    parentInfo = parentInfo._parentInfo;
                }
            }
        }
        CompletePathFinding();
    }

    /// <summary>
    /// Orients the trail pieces of m_movingTrailList, which runs from the destination at index 0
    /// back to the start. Rotations are reset to identity first because Rotate is cumulative and
    /// would pile up over repeated calls. The first entry needs a second one to face.
    /// </summary>
    public void SetMoveTrail()
    {
        for (int i = 0; i < m_movingTrailList.Count; ++i)
        {
            Tile tile = m_movingTrailList[i];
            tile.moveTrail.transform.rotation = Quaternion.identity;
        }

        if (m_movingTrailList.Count == 0)
            return;

		for (int i = 0; i < m_movingTrailList.Count; ++i)
		{
			Tile currTile = m_movingTrailList[i];
			Tile nextTile = null;
			Tile prevTile = null;

			if (i + 1 < m_movingTrailList.Count)
				nextTile = m_movingTrailList[i + 1];
			if (i - 1 >= 0)
				prevTile = m_movingTrailList[i - 1];

			// Destination end: a Top piece facing the next tile toward the start, with the look
			// target held at its own height so it turns only about the vertical axis.
			if (i == 0)
			{
				currTile.VisualMoveTrail(true, (int)TrailType.Top);

                Vector3 nextTilePos = nextTile.moveTrail.transform.position;
				nextTilePos.y = currTile.moveTrail.transform.position.y;
				currTile.moveTrail.transform.LookAt(nextTilePos);
			}
			else if (i == m_movingTrailList.Count - 1)
			{
				currTile.VisualMoveTrail(true, (int)TrailType.Bottom);

                Vector3 prevTilePos = prevTile.moveTrail.transform.position;
                prevTilePos.y = currTile.moveTrail.transform.position.y;
                currTile.moveTrail.transform.LookAt(prevTilePos);
				currTile.moveTrail.transform.Rotate(0, 180, 0);
            }
			else
			{
                Vector2 prevTilePos = new Vector2(prevTile.verticalIndex, prevTile.horizonIndex);
                Vector2 currTilePos = new Vector2(currTile.verticalIndex, currTile.horizonIndex);
                Vector2 nextTilePos = new Vector2(nextTile.verticalIndex, nextTile.horizonIndex);
                // Three consecutive tiles on one row or column, compared by grid index (vertical
                // as x, horizontal as y), give a straight Line piece facing the next tile.
                if ((prevTilePos.x == currTilePos.x && currTilePos.x == nextTilePos.x) ||
					(prevTilePos.y == currTilePos.y && currTilePos.y == nextTilePos.y))
                {
					currTile.VisualMoveTrail(true, (int)TrailType.Line);

                    Vector3 nextTilePos2 = nextTile.moveTrail.transform.position;
					nextTilePos2.y = currTile.moveTrail.transform.position.y;
                    currTile.moveTrail.transform.LookAt(nextTilePos2);
                }
                else
                {
                    // Otherwise this is a corner: prev and next become offsets from the current
                    // tile and select one of four turns of the Curve piece. Prev (-1, 0) with next
                    // (0, -1), or the reverse, rotates -90°; (-1, 0) with (0, 1) needs no turn.
                    prevTilePos.x = prevTilePos.x - currTilePos.x;
                    prevTilePos.y = prevTilePos.y - currTilePos.y;

                    nextTilePos.x = nextTilePos.x - currTilePos.x;
                    nextTilePos.y = nextTilePos.y - currTilePos.y;

					currTile.VisualMoveTrail(true, (int)TrailType.Curve);

                    if ((prevTilePos.x == -1 && prevTilePos.y == 0 && nextTilePos.x == 0 && nextTilePos.y == -1) ||
                        (prevTilePos.x == 0 && prevTilePos.y == -1 && nextTilePos.x == -1 && nextTilePos.y == 0))
                    {
						currTile.moveTrail.transform.Rotate(0, -90, 0);
                    }
                    else if ((prevTilePos.x == 1 && prevTilePos.y == 0 && nextTilePos.x == 0 && nextTilePos.y == -1) ||
                            (prevTilePos.x == 0 && prevTilePos.y == -1 && nextTilePos.x == 1 && nextTilePos.y == 0))
                    {
						currTile.moveTrail.transform.Rotate(0, 180, 0);
                    }
                    else if ((prevTilePos.x == -1 && prevTilePos.y == 0 && nextTilePos.x == 0 && nextTilePos.y == 1) ||
                            (prevTilePos.x == 0 && prevTilePos.y == 1 && nextTilePos.x == -1 && nextTilePos.y == 0))
                    {
						currTile.moveTrail.transform.Rotate(0, 0, 0);
                    }
                    else if ((prevTilePos.x == 1 && prevTilePos.y == 0 && nextTilePos.x == 0 && nextTilePos.y == 1) ||
                            (prevTilePos.x == 0 && prevTilePos.y == 1 && nextTilePos.x == 1 && nextTilePos.y == 0))
                    {
						currTile.moveTrail.transform.Rotate(0, 90, 0);
                    }
                }
			}
		}
    }

	/// <summary>
	/// Hides the aim line and switches off the move, skill-range and valid-target highlights,
	/// emptying their lists. The route, the area of effect and the alert and sight zones are left
	/// to ResetTrail and SettingTile.
	/// </summary>
	public void Reset()
	{
        LineEffect line = BattleScene.Instance.GetLineEffect();
        if (line != null)
        {
            line.Show(false, null);
        }

		for (int i = 0; i < m_enableMoveTileList.Count; ++i)
        {
            Tile tile = (Tile)m_enableMoveTileList[i];
            tile.VisualEnableMove(false);
        }
        m_enableMoveTileList.Clear();

		for (int i = 0; i < m_rangeSkillTileList.Count; ++i)
        {
			Tile rangeTile = (Tile)m_rangeSkillTileList[i];
			if (rangeTile == null)
				continue;

			rangeTile.VisualSkillRange(false);
        }
        m_rangeSkillTileList.Clear();

		for (int i = 0; i < m_enableSkillTileList.Count; ++i)
		{
			Tile enableTile = (Tile)m_enableSkillTileList[i];
			enableTile.VisualEnableAttack(false, null);
		}
		m_enableSkillTileList.Clear();

        m_tempList.Clear();
	}

    /// <summary>
    /// Clears the route and aim. It forgets the standing and target tiles, switches off
    /// area-of-effect and trail pieces, unlinks pathChild so no stale chain remains, and hides the
    /// line. It then relights the skill-range and non-friendly move highlights still recorded from
    /// SettingTile.
    /// </summary>
    public void ResetTrail()
    {
		m_movingTile = null;
        m_attackTile = null;
		m_skillSizeInTarget = false;

		for (int i = 0; i < m_skillSizeList.Count; ++i)
        {
			Tile attackTile = (Tile)m_skillSizeList[i];
			if (attackTile == null)
				continue;

            attackTile.VisualSkillSize(false, null);
        }
        m_skillSizeList.Clear();

        for (int i = 0; i < m_movingTrailList.Count; ++i)
        {
            Tile tile = (Tile)m_movingTrailList[i];
			tile.VisualMoveTrail(false, (int)TrailType.Bottom);
            tile.pathChild = null;
        }
        m_movingTrailList.Clear();

        LineEffect line = BattleScene.Instance.GetLineEffect();
        if (line != null)
        {
            line.Show(false, null);
        }
        
		for (int i = 0; i < m_rangeSkillTileList.Count; ++i)
		{
			Tile rangeTile = (Tile)m_rangeSkillTileList[i];
			if (rangeTile == null)
				continue;
			
			rangeTile.VisualSkillRange(true);
		}

		for (int i = 0; i < m_enableMoveTileList.Count; ++i)
		{
			Tile tile = (Tile)m_enableMoveTileList[i];
			if (tile == null)
				continue;

			if (tile.IsFriendlyTile())
				continue;
			
			tile.VisualEnableMove(true);
		}
    }

	/// <summary>
	/// These return the live lists, not copies, so a held reference sees later Reset and
	/// SettingTile changes.
	/// </summary>
	public List<Tile> GetEnableMoveTileList()
	{ return m_enableMoveTileList; }
	public List<Tile> GetSkillRangeTileList()
	{ return m_rangeSkillTileList; }
	public List<Tile> GetEnableSkillTileList()
	{ return m_enableSkillTileList; }
	public List<Tile> GetMovingTrailList()
    { return m_movingTrailList; }

    /// <summary>
    /// Struct-typed property: reading it yields a copy, so calling Reset on the result changes only
    /// that copy; to change a flag, assign a modified value back.
    /// </summary>
    public PathFindingAttribute attribute { get; set; }
}
