using UnityEngine;

/// <summary>
/// Dialog choice kinds.
/// </summary>
public enum DialogSelectIndex
{
    None,

    SelectUnitType,

    Max,
}
