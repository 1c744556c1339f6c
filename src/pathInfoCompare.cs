using System.Collections.Generic;

/// <summary>
/// Open list order: the node with the smallest estimated total distance comes first.
/// </summary>
public class pathInfoCompare : IComparer<pathInfo>
{
	public int Compare(pathInfo x, pathInfo y)
	{
		return x._totalDest.CompareTo(y._totalDest);
	}
}
