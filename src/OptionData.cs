/// <summary>
/// Battle options kept between plays: the chosen battle speed ("BattleSpeed") and whether enemy
/// turns skip their skill directions ("SkipEnemyBattle"). Sound and music are in OptionSaveData.
/// </summary>
public class OptionData
{
	BattleSpeed m_battleSpeed = BattleSpeed.Normal;
	bool m_skipEnemyBattle = false;

	public void FirstSettingAfterPlay()
	{
		object data = Util.LoadBinaryFormat("BattleSpeed");
		m_battleSpeed = (data == null) ? BattleSpeed.Normal : (BattleSpeed)data;

		data = Util.LoadBinaryFormat("SkipEnemyBattle");
		m_skipEnemyBattle = (data == null) ? false : (bool)data;
	}

	public BattleSpeed battleSpeed
	{
		get { return m_battleSpeed; }
		set
		{
			m_battleSpeed = value;
			Util.SaveBinaryFormat("BattleSpeed", m_battleSpeed);
		}
	}

	public bool skipEnemyBattle
	{
		get { return m_skipEnemyBattle; }
		set
		{
			m_skipEnemyBattle = value;
			Util.SaveBinaryFormat("SkipEnemyBattle", m_skipEnemyBattle);
		}
	}
}
