/*
 * Runs the placement step before battle. OpenPanel fills the entry grid with icons, the player
 * character first and then the saved entries. It marks the player spawn tiles and gives
 * m_unitIconList one empty slot per grid child. Clicks handled in Update, or AutoDisposition,
 * spawn the current icon's unit on a tile and fill its slot, while SelectUnit removes a placed
 * unit and empties its slot again. After every change, CheckCompleteDisposition moves
 * m_currArrayIndex to the first empty slot and enables the complete button once no slot is empty.
 * CompleteDisposition reports the team size and closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class DispositionPanel : GuiPanel
{
    public int[] m_completeDispositionList;
    /// <summary>
    /// One slot per grid icon, indexed by the icon's arrayIndex. A slot is non-null only while that
    /// icon's unit is placed on the map.
    /// </summary>
    private UnitIconList[] m_unitIconList;
    public UIGrid m_entryGrid;
    private DelegateUnitSelect m_selectUnit = null;

    /// <summary>
    /// Grid index of the icon waiting to be placed. CheckCompleteDisposition sets it to the first
    /// empty slot, or to the slot count when all are filled. In that case GetUnitIcon returns null
    /// and Update ignores clicks.
    /// </summary>
    private int m_currArrayIndex = 0;

    public CustomButton m_autoDispositionButton;
    public CustomButton m_completeDispositionButton;
    public CustomLabel m_dispositionInfoLabel;

    public void OpenPanel()
    {
        ShowPanel();

        // The delegate is created once and kept across openings, so every icon gets the same
        // SelectUnit callback.
        if (m_selectUnit == null)
            m_selectUnit = new DelegateUnitSelect(SelectUnit);

        // 플레이어 캐릭이 처음 등장 할 때는 슬롯 맨 앞에 배치
        GameObject gameObject = ResourceManager.Instance.ClonePrefab("DispositionList");
        UnitIconList unitIconList = gameObject.GetComponent<UnitIconList>();
        // The grid's current child count is passed as this icon's position in the grid.
        unitIconList.SetUnitIcon(m_selectUnit, UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex, m_entryGrid.transform.childCount);
        unitIconList.SetDisposition();
        m_currArrayIndex = 0;

        Util.AddGridChild(gameObject, m_entryGrid);

        int maxEntry = UserInfo.Instance.stageData.stageScript._maxEntry;
        // The entry count is capped at 8, whatever the stage script says.
        if (maxEntry > 8)
            maxEntry = 8;

        int[] loadEntryList = UserInfo.Instance.stageData.LoadEntryList();
        for (int i = 0; i < loadEntryList.Length; ++i)
        {
            if (loadEntryList[i] == 0)
                continue;

            // Until the clear reward for this stage and difficulty has been received, only list
            // positions below maxEntry are used; with maxEntry 4, positions 4 and beyond are
            // skipped. Zero entries still count as positions. After that, every non-zero entry is
            // added.
            if (UserInfo.Instance.stageData.IsRecieveClearReward(UserInfo.Instance.stageData.stageScript._stageIndex,
                ChanceManager.Instance.m_difficult) == false)
            {
                if (i >= maxEntry)
                    continue;
            }

            gameObject = ResourceManager.Instance.ClonePrefab("DispositionList");
            unitIconList = gameObject.GetComponent<UnitIconList>();
            unitIconList.SetUnitIcon(m_selectUnit, loadEntryList[i], m_entryGrid.transform.childCount);

            Util.AddGridChild(gameObject, m_entryGrid);
        }

        m_entryGrid.repositionNow = true;

        // Select Tile 생성
        Dictionary<int, Tile> playerGen = TileManager.Instance.GetPlayerGenList();
        Dictionary<int, Tile>.Enumerator iter = playerGen.GetEnumerator();
        while(iter.MoveNext())
		{
            iter.Current.Value.SetDispositionTile(true);
		}
        // Sized from the grid's child count after the icons are added; every slot starts empty.
        m_unitIconList = new UnitIconList[m_entryGrid.transform.childCount];

        // 버튼 및 문구 컨트롤
        m_completeDispositionButton.SetEnable(false);

        // Auto battle or a present test manager skips manual placement: all empty slots are filled
        // and the panel closes at once.
        if (UserInfo.Instance.stageData.autoBattleSystem || AutoTestManager.Instance)
        {
            AutoDisposition();
            CompleteDisposition();
        }
        else
            CheckCompleteDisposition();
    }

	public override void ClosePanel()
	{        
		base.ClosePanel();

        Util.RemoveGridChild(m_entryGrid);
        m_unitIconList = null;

        Dictionary<int, Tile> playerGen = TileManager.Instance.GetPlayerGenList();
        Dictionary<int, Tile>.Enumerator iter = playerGen.GetEnumerator();
        while(iter.MoveNext())
		{
            iter.Current.Value.SetDispositionTile(false);
		}
	}


    public void Update()
    {
        if (Input.GetMouseButtonDown(0) == false)
            return;

        // A hit from the UI camera ray means the click landed on the interface, so it places
        // nothing.
        Ray ray = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit rayHit = new RaycastHit();
        if (Physics.Raycast(ray, out rayHit))
            return;

        // The world ray must hit a tile that allows placement and holds no unit.
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        rayHit = new RaycastHit();
        if(Physics.Raycast(ray, out rayHit) == false)
            return;
        
        Tile tile = rayHit.collider.GetComponent<Tile>();
        if (tile == null)
        {
            return;
        }
            

        if (tile.enableDisposition == false)
        {
            return;
        }

        // 유닛 있을시 리턴
        if (tile.GetUseUnit() != null)
        {
            return;
        }

        // The first empty slot found by CheckCompleteDisposition; null once every icon is placed.
        UnitIconList unitIconList = GetUnitIcon(m_currArrayIndex);
        if (unitIconList == null)
        {
            return;
        }

        SoundManager.Instance.PlayActionSound("Button_Click");

        UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIconList.unitIndex);
        Unit gen = ObjectManager.Instance.AddUnit(unitSaveData.unitIndex,
             tile, unitSaveData.grade, unitSaveData.level, TeamIndex.PLAYER, AiType.None);

        
        unitIconList.SetComplete(gen);
        // The slot is picked by the icon's own arrayIndex, not by m_currArrayIndex.
        m_unitIconList[unitIconList.arrayIndex] = unitIconList;

        CheckCompleteDisposition();
    }

    public void AutoDisposition()
    {
        for (int i = 0; i < m_unitIconList.Length; ++i)
        {
            if (m_unitIconList[i] != null)
                continue;

            // Empty slot i is filled with the icon at grid index i, spawned on a random player
            // spawn tile.
            UnitIconList unitIconList = GetUnitIcon(i);
            Tile tile = TileManager.Instance.GetRandomPlayerGen();

            UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIconList.unitIndex);
            Unit gen = ObjectManager.Instance.AddUnit(unitSaveData.unitIndex,
                 tile, unitSaveData.grade, unitSaveData.level, TeamIndex.PLAYER, AiType.None);

            unitIconList.SetComplete(gen);
            m_unitIconList[unitIconList.arrayIndex] = unitIconList;
        }

        CheckCompleteDisposition();
    }

    public void CompleteDisposition()
    {
        // The team size reported is the slot count, which is the number of icons.
        ObjectManager.Instance.AddNumPlayerTeam(m_unitIconList.Length);
        ClosePanel();
    }

    private void CheckCompleteDisposition()
    {
        bool bComplete = true;
        m_currArrayIndex = 0;
        // With slots [A, null, C] the loop stops at 1, so m_currArrayIndex is 1 and bComplete is
        // false. With no null slot it ends equal to the length.
        while(m_currArrayIndex < m_unitIconList.Length)
        {
            if (m_unitIconList[m_currArrayIndex] == null)
            {
                bComplete = false;
                break;
            }
                
            m_currArrayIndex++;
        }

        if(bComplete)
        {
            m_completeDispositionButton.SetEnable(true);
            m_dispositionInfoLabel.SetActive(false);
        }
        else
        {
            // Highlights the next icon to place and shows its name in the info label.
            UnitIconList unitIconList = GetUnitIcon(m_currArrayIndex);
            unitIconList.SetDisposition();

            m_completeDispositionButton.SetEnable(false);
            m_dispositionInfoLabel.SetActive(true);
            m_dispositionInfoLabel.SetTextScriptArgument(new object[] { unitIconList.unitName });
        }
    }

    public void SelectUnit(int unitIndex)
    {
        // The icon that was waiting is reset first, because the current index moves once the slot
        // below is cleared.
        UnitIconList beforeIconList = GetUnitIcon(m_currArrayIndex);
        if (beforeIconList)
        {
            beforeIconList.Reset();
        }

        UnitIconList unitIconList = GetUnitIconByUnitIndex(unitIndex);
        // The chosen icon's unit is taken out of the turn list and the object manager before its
        // slot is emptied. The recheck then makes the first empty slot current, which may be this
        // one.
        BattleScene.Instance.m_turnListManager.RemoveUnit(unitIconList.genUnit);
        ObjectManager.Instance.RemoveObject(unitIconList.genUnit);

        unitIconList.Reset();

        // Dispose Unit Index 리셋
        m_unitIconList[unitIconList.arrayIndex] = null;

        CheckCompleteDisposition();
    }

    public UnitIconList GetUnitIcon(int arrayIndex)
    {
        // Returns null for any index at or past the child count.
        if (m_entryGrid.transform.childCount <= arrayIndex)
            return null;

        return m_entryGrid.transform.GetChild(arrayIndex).GetComponent<UnitIconList>();
    }

    public UnitIconList GetUnitIconByUnitIndex(int unitIndex)
    {
        // Linear scan: the first icon with a matching unitIndex wins, and null is returned when
        // none match.
        for (int i = 0; i < m_entryGrid.transform.childCount; ++i)
        {
            UnitIconList unitIconList = m_entryGrid.transform.GetChild(i).GetComponent<UnitIconList>();
            if (unitIconList.unitIndex != unitIndex)
                continue;

            return unitIconList;
        }

        return null;
    }
}
