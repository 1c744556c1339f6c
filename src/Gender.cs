/*
 * Gender values, Dog and Monster included; None is 0 and Max is 6.
 */
using UnityEngine;

public enum Gender
{
    None,

    Man,
    Woman,
    Dog,
    Monster,
    Etc,

    Max,
}
