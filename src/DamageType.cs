/*
 * Special damage outcomes, Critical, Block and Evade, with None at 0 and no Max.
 */
using UnityEngine;

public enum DamageType
{
    None,

    Critical,
    Block,
    Evade,
}
