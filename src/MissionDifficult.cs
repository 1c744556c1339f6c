using UnityEngine;

/// <summary>
/// Difficulty thresholds that missions compare with ChanceManager.m_difficult, so each is a
/// StageDifficult value.
/// </summary>
public static class MissionDifficult
{
	// The masu dungeon opens only from here up.
	public const StageDifficult Forcible = StageDifficult.Hell;
}
