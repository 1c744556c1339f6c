// Stand-in for the saved-games plug-in: one saved snapshot's data.
public class GP_Snapshot
{
	public byte[] bytes;

	public GP_Snapshot(byte[] bytes)
	{
		this.bytes = bytes;
	}
}
