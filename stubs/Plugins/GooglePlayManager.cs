// Stand-in for the sign-in plug-in: the signed-in player (null until GooglePlayConnection is connected).
using System;

public class GooglePlayManager
{
	static GooglePlayManager instance;

	public static GooglePlayManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GooglePlayManager();
			}
			return instance;
		}
	}

	GooglePlayerTemplate m_player;

	public GooglePlayerTemplate player
	{
		get
		{
			if (m_player == null && GooglePlayConnection.Instance.IsConnected)
			{
				m_player = new GooglePlayerTemplate(Environment.UserName, Environment.UserName);
			}
			return m_player;
		}
	}
}
