/*
 * Edits the list of guaranteed drop types as a grid of DungeonDropInfo rows. The grid's children
 * are the only store while editing: ShowData builds one row per entry, AddSurelyDropItem appends a
 * row for the popup's type, and SetData reads the rows back in child order. Every row is given the
 * same removal delegate, which calls RemoveItemData here.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StageToolSurelyItemInfo : MonoBehaviour
{
    public UIPopupList m_dropTypeList;
    public UIGrid m_itemGrid;
    /// <summary>
    /// Created once in Awake, so every row shares one callback into RemoveItemData.
    /// </summary>
    DelegateRemoveDropItemData m_itemRemove;

    void Awake()
    {
        m_itemRemove = RemoveItemData; 
    }

    void Start()
    {
        m_dropTypeList.items.Clear();
        for( ItemDropType itemType = ItemDropType.None; itemType < ItemDropType.Max; itemType++ )
        {
            m_dropTypeList.items.Add( string.Format("{0}", itemType) );
        }
    }

    public void SetData( List<ItemDropType> dropTypeList )
    {
        // The caller's list is cleared and refilled in place, one entry per grid child in child
        // order.
        dropTypeList.Clear();
        for( int i = 0; i < m_itemGrid.transform.childCount; i++ )
        {
            DungeonDropInfo info = m_itemGrid.transform.GetChild(i).GetComponent<DungeonDropInfo>();
            dropTypeList.Add( info.dropType );
        }
    }

    public void ShowData( List<ItemDropType> dropTypeList )
    {
        Util.RemoveGridChild( m_itemGrid );

        for( int i = 0; i < dropTypeList.Count; i++ )
        {
            GameObject ds = ResourceManager.Instance.ClonePrefab( "DungeonDropInfo" );
            DungeonDropInfo info = ds.GetComponent<DungeonDropInfo>();
            // Each row is shown with a fixed rate of 100.
            info.SetItem( m_itemRemove, dropTypeList[i], 100.0f );
            Util.AddGridChild( ds, m_itemGrid );
        }

        m_itemGrid.repositionNow = true;  
    }

    public void Reset()
    {
        Util.RemoveGridChild( m_itemGrid );
    }

    public void AddSurelyDropItem()
    {
        GameObject ds = ResourceManager.Instance.ClonePrefab( "DungeonDropInfo" );
        DungeonDropInfo info = ds.GetComponent<DungeonDropInfo>();
        info.SetItem( m_itemRemove, (ItemDropType)Enum.Parse( typeof(ItemDropType), m_dropTypeList.value ), 100.0f );
        Util.AddGridChild( ds, m_itemGrid );
        m_itemGrid.repositionNow = true;
    }

    /// <summary>
    /// Removes every row with the given drop type, not just one. For example, rows A, B, A with A
    /// removed leave only B.
    /// </summary>
    public void RemoveItemData( ItemDropType dropType )
    {
        List<DungeonDropInfo> dropList = new List<DungeonDropInfo>();

        for( int i = 0; i < m_itemGrid.transform.childCount; i++ )
        {
            DungeonDropInfo info = m_itemGrid.transform.GetChild(i).GetComponent<DungeonDropInfo>();

            if( info.dropType == dropType )
            {
                // Unity's Destroy is deferred to the end of the frame, so destroyed rows would
                // still count as children. That is why the survivors are collected, all children
                // are detached, and only the survivors are added back.
                GameObject.Destroy( info.gameObject );
                continue;
            }

            dropList.Add( info );
        }

        m_itemGrid.transform.DetachChildren();
        
        for( int i = 0; i < dropList.Count; i++ )
        {
            Util.AddGridChild( dropList[i].gameObject, m_itemGrid );
        }

        m_itemGrid.repositionNow = true;
        dropList.Clear();
        dropList = null;
    }
}
