using UnityEngine;

/// <summary>
/// Dialog for adding an item. An index is taken from the pool on open.
/// </summary>
public class ITAddPanel : GuiPanel
{
    private int m_index = 0;
    public CustomLabel m_indexLabel = null;
    public UIInput m_indexNameInput = null;

    //--------------------------------------------------
    // Panel 관련
    //--------------------------------------------------
    public void OpenPanel()
    {
        ShowPanel();

        // Taken on every open, so cancelling and reopening uses up a new index each time.
        m_index = ITScene.Instance.GenerateIndex();

        this.m_indexLabel.SetTextArgument("ItemIndex : {0}", m_index);
    }

    public override void ClosePanel()
    {
        base.ClosePanel();

        this.m_indexLabel.SetArgument(string.Empty);
        this.m_indexNameInput.value = string.Empty;
    }

    //--------------------------------------------------
    // 버튼 클릭
    //--------------------------------------------------
    void OKButton()
    {
        // An empty name is rejected, and so is a name that is already in the table.
        if (this.m_indexNameInput.value == string.Empty)
        {
            Debug.Log("아이템인덱스 네임을 입력 해 주세요.");
            return;
        }

        if (ITScene.Instance.GetItemData(this.m_indexNameInput.value) != null)
        {
            Debug.Log("Item index name already exists.");
            return;
        }

        ITScene.Instance.AddData(m_index, this.m_indexNameInput.value);

        ClosePanel();
    }
}
