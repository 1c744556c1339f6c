/*
 * Shows every unit as a button, sorted by display name and filterable by unit type. OpenPanel
 * copies UTScene's units into m_unitList, keyed by _unitName, and builds one button per unit. Each
 * button is named with the unit's index name, so a click passes that name to UTScene.SelectData
 * and closes the panel. ClosePanel empties both the list and the grid, so each opening rebuilds
 * them from scratch.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UTLoadPanel : GuiPanel
{

    public UIPanel m_dragPanel;
    public UIGrid m_buttolList;
    public UIPopupList m_unitTypeList;
    
    /// <summary>
    /// Keyed by display name, so the buttons come out in alphabetical order of _unitName.
    /// </summary>
    public SortedDictionary<string, UnitScript> m_unitList = new SortedDictionary<string,UnitScript>();

    public void Start()
    {
        for( UnitType i = UnitType.None; i < UnitType.Max; i++ )
        {
            m_unitTypeList.items.Add( string.Format( "{0}", i ) );
        }
    }

    public void OpenPanel()
    {
        ShowPanel();

        SortedDictionary<string, UnitScript> unitScriptList = UTScene.Instance.GetUnitdataList();
        var iter = unitScriptList.GetEnumerator();
        while( iter.MoveNext() )
        {
            UnitScript data = iter.Current.Value;
            
            // When two units share a display name, only the first one reached gets a button.
            if( m_unitList.ContainsKey( data._unitName ) )
            {
                Debug.Log( string.Format( "Unit Duplicate!! Name={0}", data._unitName ) );
                continue;
            }

            m_unitList.Add( data._unitName, data );
        }

        var iterator = m_unitList.GetEnumerator();
        while( iterator.MoveNext() )
        {
            UnitScript data = iterator.Current.Value;

            GameObject buttonObject = ResourceManager.Instance.ClonePrefab( "CustomButton" );
            // The button name carries the index name, which is the key that UTScene.SelectData and
            // GetUnitData expect.
            buttonObject.name = data._unitIndexName;
            CustomButton button = buttonObject.GetComponent<CustomButton>();
            button.m_text.SetText( data._unitName );
            Util.AddGridChild( buttonObject, m_buttolList );

            UIEventListener.Get(buttonObject).onClick += this.UnitLoadButtonClick;
        }
        
        m_buttolList.repositionNow = true;

        ChangeType();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();

        m_unitList.Clear();
        Util.RemoveGridChild( m_buttolList );
    }

    void UnitLoadButtonClick( GameObject clickObject )
    {
        UTScene.Instance.SelectData( clickObject.name );
        ClosePanel();
    }

    public void ChangeType()
    {
        // With no type selected, the buttons are left exactly as they are.
        if( m_unitTypeList.value == string.Empty )
        {
            return;
        }

        Util.ResetDragPanelPosition( m_dragPanel );

        UnitType unitType = (UnitType)Enum.Parse( typeof(UnitType), m_unitTypeList.value );
        for( int i = 0; i < m_buttolList.transform.childCount; i++ )
        {
            // Every button is shown again first, so the previous filter is undone before the new
            // one is applied.
            m_buttolList.transform.GetChild(i).gameObject.SetActive(true);
        }

        // None means no filtering: all buttons stay visible.
        if( unitType != UnitType.None )
        {
            for( int i = 0; i < m_buttolList.transform.childCount; i++ )
            {
                GameObject childObject = m_buttolList.transform.GetChild(i).gameObject;
                UnitScript data = UTScene.Instance.GetUnitData( childObject.name );
                if( data == null )
                {
                    Debug.Log( string.Format( "LoadButtonname is Invalid ={0}", childObject.name ) );
                    continue;
                }

                if( data._unitType != unitType )
                {
                    childObject.SetActive( false );
                }
            }
        }

        m_buttolList.repositionNow = true;
    }

    void Exit()
    {
        ClosePanel();
    }
}
