/*
 * Unit categories, from None (0) through Dummy (16), with Max at 17 as the end marker.
 */
using UnityEngine;

public enum UnitCategory1
{
    None,

    Player,
    Teammate,
	EvolutionTeammate,
    Myst,
    Chimera,
    Monster,
    Guard,
    Structure,
    TutorialMonster,
    GiganticMonster,
	MasuMonster,
	Minder,
	Demon,
	Dragon,
	Angel,
	Dummy,
	Max,
}
