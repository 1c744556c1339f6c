/// <summary>
/// Plain pair of an item index and a count in public fields.
/// </summary>
public class MaterialData
{
    public int _itemIndex;
    public int _num;
};
