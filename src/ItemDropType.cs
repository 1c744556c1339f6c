/*
 * Drop kinds; Grade5 comes at 6, after HighSoulStone at 5, and Max is 13.
 */
using UnityEngine;

public enum ItemDropType
{
    None,

    Grade1,
    Grade2,
    Grade3,
    Grade4,
    HighSoulStone,
    Grade5,
    UniqueSoulStone,
    LegendSoulStone,
    RebirthStone,
	HighRebirthStone,
    SummonSelect4,
	MasuDungeonPotal,

	Max,
}
