// Stand-in for the sign-in plug-in: Connect signs in the local player at once; the environment variable GAME_SIGNIN_RESULT (a GP_ConnectionResultCode name) makes it answer that code instead.
using System;

public class GooglePlayConnection
{
	static GooglePlayConnection instance;

	public static GooglePlayConnection Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GooglePlayConnection();
			}
			return instance;
		}
	}

	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

	bool m_connected;

	public bool IsConnected
	{
		get { return m_connected; }
	}

	public void Connect()
	{
		GooglePlayConnectionResult result = new GooglePlayConnectionResult();
		string setting = Environment.GetEnvironmentVariable("GAME_SIGNIN_RESULT");
		if (!string.IsNullOrEmpty(setting))
		{
			result.code = (GP_ConnectionResultCode)Enum.Parse(typeof(GP_ConnectionResultCode), setting);
		}
		m_connected = result.IsSuccess;

		if (ActionConnectionResultReceived != null)
		{
			ActionConnectionResultReceived(result);
		}
	}
}
