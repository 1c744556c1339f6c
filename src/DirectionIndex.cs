using UnityEngine;

/// <summary>
/// Kinds of direction step.
/// </summary>
public enum DirectionIndex
{
    None,

    Effect,
    Sound,
    LTrail,
    RTrail,
    Event,
    Camera,

    Max,
}
