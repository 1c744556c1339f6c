using UnityEngine;

/// <summary>
/// AI behaviours; the later entries are monster-specific.
/// </summary>
public enum AiType
{
    None,

    DefenderAI,
    HealerAI,
    MagicianAI,
    AttackerAI,
    RangerAI,
    CatapultAI,
    StructureAI,
	NexusMarchAI,

    AlertAI,
    SleepAI,
    HoldAI,
    SightAI,
    PatrolAlertAI,
    PatrolSightAI,

    DrakeAI, //드레이크, 본드레이크
    BoneDrakeAI,

    KentaurosAI, //켄타우로스, 블루켄타우로스, 레드 켄타우로스
    Kentauros_bAI,
    Kentauros_rAI,

    WereBearAI,

    KingScorpionAI, //킹스콜피온, 블루킹스콜피온
    KingScorpion_sAI,

    CycropsAI, //사이크롭스, 뿔피리춘 어둠의 사이크롭스
    Cycrops_sAI,
    WolfAI, //폭렬늑대
	
	Max
}
