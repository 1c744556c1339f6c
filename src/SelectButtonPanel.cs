using UnityEngine;

/// <summary>
/// Choice buttons of the battle scene, woken with the talk dialog when the scene starts.
/// </summary>
public class SelectButtonPanel : GuiPanel
{
}
