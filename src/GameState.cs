/*
 * Battle flow states, None (0) through Reward (7), with MAX at 8 as the end marker.
 */
using UnityEngine;

public enum GameState
{
    None,

    WaitReady,
    ShowEndCondition,
    Disposition,
    Play,
    ResultReady,
    Result,
    Reward,

    MAX
}
