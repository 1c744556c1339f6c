using UnityEngine;

/// <summary>
/// Sides seen from the player, compared with Unit.GetTeamIndex(); a class of constants rather than
/// an enum because a second enum type could not be compared with TeamIndex.
/// </summary>
public static class OwnerIndex
{
	public const TeamIndex MY = TeamIndex.PLAYER;
}
