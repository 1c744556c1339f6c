// Stand-in for the saved-games plug-in: the answer to a snapshot save or load; it failed when there is no snapshot.
public class GP_SpanshotLoadResult
{
	public GP_Snapshot Snapshot;

	public GP_SpanshotLoadResult(GP_Snapshot snapshot)
	{
		Snapshot = snapshot;
	}

	public bool IsSucceeded
	{
		get { return Snapshot != null; }
	}
}
