/*
 * Achievement kinds: None is 0, then TutorialClear (1) through GainSoul (7), with Max at 8.
 */
using UnityEngine;

public enum AchiveIndex
{
    None,

    TutorialClear,
    JoinStoryTeam,
    StoryClear,
    MeetMasu,
    UnlockJob,
    GainGold,
    GainSoul,

    Max,
}
