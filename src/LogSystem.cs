using UnityEngine;
using System.IO;

/// <summary>
/// Keeps a log file in the persistent data folder, begun afresh at each start, so errors met on
/// a player's device can be read back.
/// </summary>
public class LogSystem : FFMonoBehaviour
{
	static LogSystem instance;
	public static LogSystem Instance
	{
		get { return instance; }
	}

	string m_path;

	public override void Awake()
	{
		base.Awake();
		instance = this;
		m_path = Path.Combine(Application.persistentDataPath, "Log.txt");
	}

	public void Log(string log)
	{
		Debug.Log(log);
		File.AppendAllText(m_path, log + "\n");
	}

	public void Refesh()
	{
		File.WriteAllText(m_path, string.Empty);
	}
}
