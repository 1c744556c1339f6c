/*
 * Runs a stage editor that keeps every stage as a StageScript in m_stageList, keyed by index name,
 * edits the selected one through the info panels, and writes the whole list back to the stage XML.
 * m_currItemIndexName marks the selected stage, and GetCurrStageData returns null while it names
 * no stage, which turns the difficulty and reward actions into no-ops. The panels show one
 * difficulty at a time, chosen by m_difficult. UI edits therefore reach the data only through
 * SetData, which SaveButton and ChangeDifficult call before the shown data changes.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

public class StageToolScene : FFMonoBehaviour
{
    /// <summary>
    /// Set in Awake; the panels and the difficulty methods reach the scene through Instance.
    /// </summary>
    private static StageToolScene instance;   
    public UIPopupList m_currDifficultList;
    /// <summary>
    /// Index into each stage's _stageReward array for the difficulty the panels currently show and
    /// edit.
    /// </summary>
    private StageDifficult m_difficult = StageDifficult.Normal;    
    public StageToolStageInfo m_stageInfo;
    public StageToolClearRewardInfo m_clearRewardInfo;
    public StageToolClearRewardInfo m_firstClearRewardInfo;
    public StageToolDropItemInfo m_dropITemInfo;
    public StageToolSurelyItemInfo m_surelyItemInfo;       
    private SortedDictionary<string, StageScript> m_stageList = new SortedDictionary<string, StageScript>();
    /// <summary>
    /// Free stage indices handed out by GenerateIndex; Start removes the ones already used by
    /// loaded stages.
    /// </summary>
    private List<int> m_stageIndexPool = new List<int>();
    private string m_currItemIndexName = string.Empty;
    /// <summary>
    /// Set by CopyButton and used once by the next AddData, which then clears it.
    /// </summary>
    public StageScript m_copyData = null;    
    public StageToolAddPanel m_addPanel;
    public StageToolLoadPanel m_loadPanel;

    public static StageToolScene Instance
    {
        get { return instance; }
    }

    public override void Awake()
    {
        base.Awake();
        instance = this;
        
        // 필요한 프리팹 로드
        ResourceManager.Instance.LoadAllPrefab();        

        // Fills the pool with 1 to 49999 in ascending order; removals keep that order, so the
        // first entry is the smallest free index.
        for (int i = 1; i < 50000; ++i)
        {
            m_stageIndexPool.Add(i);
        }
    }

    // Use this for initialization
    void Start()
    {       
        foreach (var script in ScriptManager.Instance.GetStageScriptList())
        {
            StageScript data = script.Value;
            StageScript tempData = new StageScript();
            // This assignment makes tempData the same object as data, so the display name below is
            // written onto that script object itself.
            tempData = data;
            tempData._stageName = ScriptManager.Instance.GetText(data._stageIndexName, false);
            // Add throws ArgumentException if two scripts share an index name.
            m_stageList.Add(tempData._stageIndexName, tempData);
            m_stageIndexPool.Remove(tempData._stageIndex);
        }

        Reset();
    }

    void LoadButton()
    {
        // With no stages loaded there is nothing to list, and the current selection and UI stay as
        // they are.
        if (0 == m_stageList.Count)
            return;

        m_currItemIndexName = string.Empty;

        Reset();
        m_loadPanel.OpenPanel();
    }

    public void SaveButton()
    {
        // Writes the pending UI edits into the selected stage first, so the file includes them.
        StageScript currStageData = GetCurrStageData();
        if (null != currStageData)
            SetData(currStageData);

        // The existing asset only supplies a document with a ROOT node. RemoveAll clears that
        // node's children and attributes, so every stage is written afresh from m_stageList in
        // index-name order.
        TextAsset text = Resources.Load("GameData/StageScriptList") as TextAsset;
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(text.text);
        XmlNode rootNode = xmlDoc.SelectSingleNode("ROOT");
        rootNode.RemoveAll();

        // mData 했을때 저장되는 데이터들
        foreach (var stageData in m_stageList)
        {
            XmlElement parentElement = xmlDoc.CreateElement("Stage");
                                           
            parentElement.SetAttribute("StageIndex", stageData.Value._stageIndex.ToString());
            parentElement.SetAttribute("StageIndexName", stageData.Value._stageIndexName.ToString());
            parentElement.SetAttribute("Type", stageData.Value._type.ToString());
            parentElement.SetAttribute("EntryMax", stageData.Value._maxEntry.ToString());
            // False flags and zero counts are left out of the element; only true or non-zero
            // values get an attribute.
            if (true == stageData.Value._enableRandom)
                parentElement.SetAttribute("EnableRandom", stageData.Value._enableRandom.ToString());
            if (true == stageData.Value._enableShowMap)
                parentElement.SetAttribute("EnableShowMap", stageData.Value._enableShowMap.ToString());
            if (0 != stageData.Value._useActionPoint)
                parentElement.SetAttribute("ActionPoint", stageData.Value._useActionPoint.ToString());
            if (0 != stageData.Value._useStamina)
                parentElement.SetAttribute("Stamina", stageData.Value._useStamina.ToString());

            if (0 != stageData.Value._nextStageIndex)
                parentElement.SetAttribute("NextStageIndex", stageData.Value._nextStageIndex.ToString());
            parentElement.SetAttribute("MonsterLevel", stageData.Value._monsterLevel.ToString());
            if (0 != stageData.Value._openTime)
                parentElement.SetAttribute("OpenTime", stageData.Value._openTime.ToString());

            // Each slot writes an attribute named after its position, and zero slots are skipped.
            // For example, {0, 7, 3} gives ExceptMember1="7" and ExceptMember2="3".
            for (int i = 0; i < stageData.Value._exceptMember.Length; ++i)
            {
                if (0 == stageData.Value._exceptMember[i])
                    continue;
                parentElement.SetAttribute(string.Format("ExceptMember{0}", i), stageData.Value._exceptMember[i].ToString());
            }

            // One child per difficulty, named like Difficult_Normal. The DropItem block is always
            // written, while the reward and sure-drop blocks appear only when they have entries.
            for (StageDifficult difficult = StageDifficult.Normal; difficult < StageDifficult.Max; difficult++)
            {
                XmlElement difficultElement = xmlDoc.CreateElement(string.Format("Difficult_{0}", difficult.ToString()));

                StageReward reward = stageData.Value._stageReward[(int)difficult];
                if (0 != reward._clearReward._itemList.Count)
                    SaveClearRewardData(ref xmlDoc, ref difficultElement, ref reward._clearReward);

                if (0 != reward._firstClearReward._itemList.Count)
                    SaveFirstClearRewardData(ref xmlDoc, ref difficultElement, ref reward._firstClearReward);

                SaveDropItemData(ref xmlDoc, ref difficultElement, ref reward._dropAssets);

                if (0 != reward._surelyDropItemList.Count)
                    SaveSurelyItemData(ref xmlDoc, ref difficultElement, reward._surelyDropItemList);

                parentElement.AppendChild(difficultElement);
            }

            rootNode.AppendChild(parentElement);
        }
      
        xmlDoc.Save("Assets/Resources/GameData/StageScriptList.xml");
    }

    /// <summary>
    /// Writes one ItemList element per item with its index and count; SaveFirstClearRewardData uses
    /// the same layout and differs only in the wrapper name.
    /// </summary>
    private void SaveClearRewardData(ref XmlDocument doc, ref XmlElement parentElement, ref RewardAssets asset)
    {
        XmlElement ClearRewardElement = doc.CreateElement("ClearReward");
        
        // Item
        foreach (var data in asset._itemList)
        {
            XmlElement element = doc.CreateElement("ItemList");
            element.SetAttribute("ItemIndex", data.Key.ToString());
            element.SetAttribute("ItemNum", data.Value._num.ToString());
            ClearRewardElement.AppendChild(element);
        }

        parentElement.AppendChild(ClearRewardElement);
    }

    private void SaveFirstClearRewardData(ref XmlDocument doc, ref XmlElement parentElement, ref RewardAssets asset)
    {
        XmlElement firstClearRewardElement = doc.CreateElement("FirstClearReward");
               
        // Item
        foreach (var data in asset._itemList)
        {
            XmlElement element = doc.CreateElement("ItemList");
            element.SetAttribute("ItemIndex", data.Key.ToString());
            element.SetAttribute("ItemNum", data.Value._num.ToString());
            firstClearRewardElement.AppendChild(element);
        }

        parentElement.AppendChild(firstClearRewardElement);
    }

    private void SaveDropItemData(ref XmlDocument doc, ref XmlElement parentElement, ref DropAsset asset)
    {
        XmlElement dropElement = doc.CreateElement("DropItem");       
        dropElement.SetAttribute("Gold", asset._gold.ToString());
        dropElement.SetAttribute("Soul", asset._soul.ToString());
        dropElement.SetAttribute("ItemChance", asset._chance.ToString());

        foreach (var data in asset._dropTable)
        {
            XmlElement element = doc.CreateElement("DropItemList");
            // The key is an ItemDropType, so ToString writes the enum member's name, not its
            // number.
            element.SetAttribute("ItemDropIndex", data.Key.ToString());
            element.SetAttribute("ItemDropChance", data.Value.ToString());
            dropElement.AppendChild(element);
        }

        parentElement.AppendChild(dropElement);
    }

    /// <summary>
    /// Each sure drop becomes a SurelyItemList element whose ItemDropIndex is likewise the enum
    /// member's name.
    /// </summary>
    private void SaveSurelyItemData(ref XmlDocument doc, ref XmlElement parentElement, List<ItemDropType> surelyItemList)
    {
        XmlElement firstClearRewardElement = doc.CreateElement("SurelyItem");
        for (int i = 0; i < surelyItemList.Count; ++i)
        {
            XmlElement element = doc.CreateElement("SurelyItemList");
            element.SetAttribute("ItemDropIndex", surelyItemList[i].ToString());
            firstClearRewardElement.AppendChild(element);
        }

        parentElement.AppendChild(firstClearRewardElement);
    }

    public void RemoveButton()
    {
        // 제거
        if (false == m_stageList.ContainsKey(m_currItemIndexName))
            return;

        // Only the entry in m_stageList goes; the file changes at the next SaveButton.
        m_stageList.Remove(m_currItemIndexName);

        m_currItemIndexName = string.Empty;

        Reset();
    }

    public void CopyButton()
    {
        StageScript currStageData = GetCurrStageData();
        if (null == currStageData) return;

        // Stores a reference, not a copy; AddData copies from it through CopyData when the new
        // stage is made.
        m_copyData = currStageData;

        AddButton();
    }

    private void AddButton()
    {
        // 추가        
        m_currItemIndexName = string.Empty;

        // With the selection cleared first, the difficulty and reward actions do nothing until a
        // stage is chosen or added.
        Reset();
        m_addPanel.OpenPanel();
    }

    public void SelectData(string itemIndexName)
    {
        if (false == m_stageList.ContainsKey(itemIndexName))
            return;

        StageScript data = m_stageList[itemIndexName];
        // The stored name equals the key, since Start and AddData store each stage under its own
        // _stageIndexName.
        m_currItemIndexName = data._stageIndexName;      
        
        ShowData(data);
    }
    
    public void AddData(int stageIndex,  string stageIndexName)
    {
        m_currItemIndexName = stageIndexName;

        StageScript script = new StageScript();
        script.Reset();

        // Copies before the index and names are set, so the new stage takes the copied data but
        // keeps its own identity.
        if (null != m_copyData)
        {
            script.CopyData(m_copyData);
            m_copyData = null;
        }
        
        script._stageIndex = stageIndex;
        script._stageIndexName = stageIndexName;
        script._stageName = ScriptManager.Instance.GetText(stageIndexName, false);

        // Add throws ArgumentException if the name is already taken; by then m_currItemIndexName
        // already names it.
        m_stageList.Add(stageIndexName, script);

        ShowData(script);
    }

    public void SaveData()
    {
        StageToolScene scene = StageToolScene.Instance;

        StageScript currStageData = scene.GetCurrStageData();
        if (null == currStageData)
            return;

        SetData(currStageData);        
    }

    public int GenerateIndex()
    {
        // Takes the smallest free index; once the pool is empty, the indexer throws
        // ArgumentOutOfRangeException.
        int index = m_stageIndexPool[0];
        m_stageIndexPool.RemoveAt(0);
        return index;
    }

    public StageScript GetCurrStageData()
    {
        if (false == m_stageList.ContainsKey(m_currItemIndexName))
            return null;

        return m_stageList[m_currItemIndexName];
    }

    public StageScript GetToolData(string key)
    {
        if (false == m_stageList.ContainsKey(key))
            return null;
        return m_stageList[key];
    }

    public void ShowData(StageScript data)
    {
        // Shows the reward panels that Reset hides before filling them; only the reward set for
        // m_difficult is shown.
        m_clearRewardInfo.gameObject.SetActive(true);
        m_firstClearRewardInfo.gameObject.SetActive(true);
        m_dropITemInfo.gameObject.SetActive(true);
        m_surelyItemInfo.gameObject.SetActive(true);
         
        m_stageInfo.ShowData(ref data);
        m_clearRewardInfo.ShowData(ref data._stageReward[(int)m_difficult]._clearReward);      
        m_firstClearRewardInfo.ShowData(ref data._stageReward[(int)m_difficult]._firstClearReward);
        m_dropITemInfo.ShowData(ref data._stageReward[(int)m_difficult]._dropAssets);
        m_surelyItemInfo.ShowData(data._stageReward[(int)m_difficult]._surelyDropItemList);
    }

    /// <summary>
    /// Writes the stage info and only the m_difficult reward set back from the panels; other
    /// difficulties keep what they held.
    /// </summary>
    public void SetData(StageScript data) // UI-> mData
    {
        m_clearRewardInfo.gameObject.SetActive(true);
        m_firstClearRewardInfo.gameObject.SetActive(true);
        m_dropITemInfo.gameObject.SetActive(true);
        m_surelyItemInfo.gameObject.SetActive(true);                  

        m_stageInfo.SetData(ref data);
        m_clearRewardInfo.SetData(ref data._stageReward[(int)m_difficult]._clearReward);
        m_firstClearRewardInfo.SetData(ref data._stageReward[(int)m_difficult]._firstClearReward);
        m_dropITemInfo.SetData(ref data._stageReward[(int)m_difficult]._dropAssets);
        m_surelyItemInfo.SetData(data._stageReward[(int)m_difficult]._surelyDropItemList);        
    }
    
    public void Reset()
    {
        // Clears every panel, then hides the reward panels until ShowData or SetData shows them
        // again.
        m_stageInfo.Reset();
        m_clearRewardInfo.Reset();
        m_firstClearRewardInfo.Reset();
        m_dropITemInfo.Reset();
        m_surelyItemInfo.Reset();

        m_clearRewardInfo.gameObject.SetActive(false);
        m_firstClearRewardInfo.gameObject.SetActive(false);
        m_dropITemInfo.gameObject.SetActive(false);
        m_surelyItemInfo.gameObject.SetActive(false);    
    }

    void Update()
    {
        StageScript data = Instance.GetCurrStageData();
        if (null == data)
            return;

        // PageUp and PageDown step the difficulty, and only while a stage is selected.
        if (Input.GetKeyDown(KeyCode.PageUp))
        {
            DifficultUp();
        }
        else if (Input.GetKeyDown(KeyCode.PageDown))
        {
            DifficultDown();
        }           
    }
           
    public void ChangeDifficult()
    {
        StageScript data = Instance.GetCurrStageData();
        if (null == data)
            return;

        // Saves the edits under the old difficulty before m_difficult changes, then shows the new
        // one; swapping these would write the old UI into the new difficulty.
        SetData(data);
        m_difficult = (StageDifficult)System.Enum.Parse(typeof(StageDifficult), m_currDifficultList.value);
        ShowData(data);        
    }

    public void DifficultUp()
    {
        StageScript data = Instance.GetCurrStageData();
        if (null == data)
            return;

        // Steps to the next difficulty, wrapping from OhMyGod back to Normal. Only the popup value
        // is set here; m_difficult follows when ChangeDifficult reads it.
        StageDifficult difficult = m_difficult + 1;        
        if (difficult > StageDifficult.OhMyGod)
            difficult = StageDifficult.Normal;

        m_currDifficultList.value = difficult.ToString();
    }

    public void DifficultDown()
    {
        StageScript data = Instance.GetCurrStageData();
        if (null == data)
            return;

        StageDifficult difficult = m_difficult - 1;
        // A negative value wraps around to OhMyGod.
        if (difficult < 0)
            difficult = StageDifficult.OhMyGod;

        m_currDifficultList.value = difficult.ToString();
    }

    //-------------------------------------------------------------------------
    // 난이도별 보상 데이터셋팅
    //-------------------------------------------------------------------------
    public void SettingDefaultReward()
    {
        StageScript stageData = Instance.GetCurrStageData();
        if (null == stageData)
            return;

        // Takes the UI values into the stage and its shown difficulty before deriving the others from
        // Normal; the redraw at the end then shows the derived rewards.
        Instance.SetData(stageData);
                
        Instance.SettingDifficultReward(StageDifficult.Hard);
        Instance.SettingDifficultReward(StageDifficult.Hell);
        Instance.SettingDifficultReward(StageDifficult.Impossible);
        Instance.SettingDifficultReward(StageDifficult.OhMyGod);

        Instance.ShowData(stageData);
    }
          
    public void SettingDifficultReward(StageDifficult difficult)
    {
        StageScript stageData = Instance.GetCurrStageData();
        if (null == stageData)
            return;

        // Starts from a full copy of Normal, then hands Normal's clear and first-clear rewards to
        // RewardAssets.Add together with the difficulty's number.
        stageData._stageReward[(int)difficult].CopyData(stageData._stageReward[(int)StageDifficult.Normal]);
        RewardAssets.Add(stageData._stageReward[(int)difficult]._clearReward, stageData._stageReward[(int)StageDifficult.Normal]._clearReward, (int)difficult);        
        RewardAssets.Add(stageData._stageReward[(int)difficult]._firstClearReward, stageData._stageReward[(int)StageDifficult.Normal]._firstClearReward, (int)difficult);

        // A zero item chance stays zero; otherwise it grows by 3 per difficulty step, so 10
        // becomes 16 when (int)difficult is 2.
        if (0 != stageData._stageReward[(int)difficult]._dropAssets._chance)
            stageData._stageReward[(int)difficult]._dropAssets._chance += ((int)difficult * 3);

        // Gold grows by 70% and soul by 50% per difficulty step. With (int)difficult = 2, gold 100
        // becomes 100 × 2.4 = 240 and soul 100 becomes 200.
        stageData._stageReward[(int)difficult]._dropAssets._gold *= (1.0f + ((int)difficult * 0.7f));
        stageData._stageReward[(int)difficult]._dropAssets._soul *= (1.0f + ((int)difficult * 0.5f));        
    }
    
    public SortedDictionary<string, StageScript> GetStagedataList()
    {
        // Returns the live dictionary, not a copy, so callers see and can change the editor's
        // stages.
        return m_stageList;
    }
}
