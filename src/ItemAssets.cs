/// <summary>
/// One item of a reward or material list: the item index and how many.
/// </summary>
public class ItemAssets
{
	public int _itemIndex;
	public int _num;
}
