using System.Collections.Generic;

/// <summary>
/// Close list order when no path reaches the target: the node nearest the target comes first,
/// and of equally near ones the one reached by the shorter way.
/// </summary>
public class pathInfoNoPathCompare : IComparer<pathInfo>
{
	public int Compare(pathInfo x, pathInfo y)
	{
		int result = x._destTarget.CompareTo(y._destTarget);
		if (result != 0)
			return result;

		return x._destParent.CompareTo(y._destParent);
	}
}
