/*
 * An icon in a unit selection list. SetUnitIcon looks up the unit's script and uses the team's
 * saved grade and level when they exist, or the script's start values otherwise. RefreshInfo then
 * sets the icon, level and tier sprites. Reset, SetDisposition and SetComplete move the icon
 * between three states by setting the select highlight, the button's enable flag and the complete
 * marker. genUnit holds a unit only after SetComplete. CancelDisposition hands the unit index back
 * to the delegate stored by SetUnitIcon.
 */
using UnityEngine;

public class UnitIconList : FFMonoBehaviour
{
    public UISprite m_background = null;
    public UISprite m_markSprite = null;
    public UISprite m_icon = null;
    public CustomLabel m_levelLabel = null;
    public SelectCustomButton m_selectButton = null;

    private int m_unitIndex = 0;
    public GameObject m_completeObject = null;
    private DelegateUnitSelect m_selectDelegate = null;

    // 참조
    public Unit genUnit { get; set; }
    public int arrayIndex { get; set; }
    public string unitName { get; set; }

    public override void Awake()
    {
        base.Awake();
    }

    public void SetUnitIcon(DelegateUnitSelect selectDelegate, int unitIndex, int array)
    {
        m_unitIndex = unitIndex;
        arrayIndex = array;
        m_selectDelegate = selectDelegate;

        UnitScript uScript = ScriptManager.Instance.GetUnitScript(unitIndex);
        UnitSaveData saveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);

        if (saveData != null)
            RefreshInfo(uScript._unitName, saveData.grade, saveData.level, uScript);
        else
            RefreshInfo(uScript._unitName, uScript._startGrade, uScript._startLevel, uScript);

        // Every new setup starts in the reset state: no highlight, button disabled, no complete
        // marker and no genUnit.
        Reset();
    }

    public void RefreshInfo(string name, int grade, int level, UnitScript unitScript)
    {
        unitName = name;
        m_icon.spriteName = Util.FindEvolutionImage(unitScript, grade);

        m_levelLabel.SetTextScriptArgument(level);

        string spriteUnitName = string.Format("{0}", unitScript._unitType);

        // 펫
        if (unitScript._unitType == UnitType.Dog)
            spriteUnitName = "Attacker";

        m_markSprite.gameObject.SetActive(true);
        // Grade picks the tier: grades below 3 get the normal back and "Player" mark, 3–4 the rare
        // back and "Npc" mark, 5 and up the unique back and "Enemy" mark. Grade 4 gives
        // "IconRareBack" with "Npc{type}Mark".
        if (grade < 3)
        {
            m_background.spriteName = ("IconNormalBack");
            m_markSprite.spriteName = string.Format("Player{0}Mark", spriteUnitName);
        }
        else if (grade < 5)
        {
            m_background.spriteName = ("IconRareBack");
            m_markSprite.spriteName = string.Format("Npc{0}Mark", spriteUnitName);
        }
        else
        {
            m_background.spriteName = ("IconUniqueBack");
            m_markSprite.spriteName = string.Format("Enemy{0}Mark", spriteUnitName);
        }
    }

    public int unitIndex { get { return m_unitIndex; } }

    public void Reset()
    {
        genUnit = null;

        m_selectButton.ShowSelect(false);
        m_selectButton.SetEnable(false);
        m_completeObject.SetActive(false);
    }

    public void SetDisposition()
    {
        m_selectButton.ShowSelect(true);
        m_selectButton.SetEnable(false);
        m_completeObject.SetActive(false);
    }

    public void SetComplete(Unit unit)
    {
        genUnit = unit;

        m_selectButton.ShowSelect(false);
        m_selectButton.SetEnable(true);
        m_completeObject.SetActive(true);
    }

    public void CancelDisposition()
    {
        // Calls the delegate stored by SetUnitIcon with this icon's unit index.
        m_selectDelegate(m_unitIndex);
    }
}
