/// <summary>
/// Sound and music switches, saved under "OptionSaveData"; LoginScene applies them at start.
/// </summary>
[System.Serializable]
public class OptionSaveData
{
	public bool _onSound = true;
	public bool _onMusic = true;
}
