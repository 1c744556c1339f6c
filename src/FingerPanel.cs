using UnityEngine;

/// <summary>
/// Pointing finger of the battle scene.
/// </summary>
public class FingerPanel : GuiPanel
{
}
