/*
 * Pairs a target unit with its skill line renderer; as a struct it is copied by value.
 */
using UnityEngine;

public struct LineRendererInfo
{
    public Unit _target;
    public SkillLineRenderer _line;
}
