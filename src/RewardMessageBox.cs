using UnityEngine;

/// <summary>
/// Reward message box of the battle scene.
/// </summary>
public class RewardMessageBox : GuiPanel
{
}
