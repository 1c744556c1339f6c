/// <summary>
/// The runes a unit wears, one per enhance slot (six at most), saved under "EquipSaveData_{unitIndex}".
/// </summary>
[System.Serializable]
public class EquipData
{
	public EnhanceRuneSaveData[] _equipData = new EnhanceRuneSaveData[6];
}
